/*
 * Represents one regular-expression replacement rule for text: a pattern, its replacement text,
 * option flags, a free-text remark and a numeric order position, tied to the
 * FaxReplacementCollection it was created for. LoadFromXml and StoreToXml map these values onto
 * attributes of the same names on one XML element. Replace hands the rule to
 * StringHelper.RXReplace. Comparison uses only the order position, so sorting rules arranges them
 * by that number. Clone builds a new rule for the same parent and fills it through CopyFrom.
 */
using System;
using System.Diagnostics;
using System.Xml;

using Zeta.EnterpriseLibrary.Windows.Sorting;
using Zeta.EnterpriseLibrary.Tools;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;
	
namespace AlbeBex.Runtime.Code.FaxReplacements
{
	[DebuggerDisplay("Pattern = '{_pattern}', replacement = '{_replacement}', flags = '{_flags}'.")]
	public class FaxReplacement : IComparable, IComparable<FaxReplacement>, ICloneable, IOrderPosition
	{
		private string _pattern;
		private string _replacement;
		private string _flags;
		private int    _orderPosition;
		private string _remarks;
		private FaxReplacementCollection _parent;

		
		
		public void LoadFromXml(XmlNode node)
		{
			// Each attribute is read by name; orderPosition uses the int overload so the position
			// comes back as a number.
			XmlHelper.ReadAttribute(out _pattern,        node.Attributes["pattern"]);
			XmlHelper.ReadAttribute(out _replacement,    node.Attributes["replacement"]);
			XmlHelper.ReadAttribute(out _flags,          node.Attributes["flags"]);
			XmlHelper.ReadAttribute(out _orderPosition,  node.Attributes["orderPosition"]);
			XmlHelper.ReadAttribute(out _remarks,        node.Attributes["remarks"]);
		}
		
		
		
		public void StoreToXml(XmlElement node)
		{
			node.SetAttribute("pattern",       _pattern);
			node.SetAttribute("replacement",   _replacement);
			node.SetAttribute("flags",         _flags);
			node.SetAttribute("orderPosition", _orderPosition.ToString());
			node.SetAttribute("remarks",       _remarks);
		}

		
		
		
		#region Constructors

		public FaxReplacement(FaxReplacementCollection parent)
		{
			_parent = parent;
		}

		#endregion
		
		
		
		#region Properties
		/// <summary>Liefert oder setzt das regulärere Suchmuster</summary>
		public string Pattern
		{
			get { return _pattern; }
			set { _pattern = value; }
		}
		
		/// <summary>Liefert oder setzt den Ersetzungstext</summary>
		public string Replacement
		{
			get { return _replacement; }
			set { _replacement = value; }
		}
		
		/// <summary>Liefert oder setzt die Flags</summary>
		public string Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		
		
		/// <summary>
		/// IOrderPosition.
		/// </summary>
		public void StoreOrderPosition(object threadPoolManager, object postExecuteCallback, AsynchronousMode asynchronousMode, object userValue)
		{
		}

	
		/// <summary>
		/// IOrderPosition.
		/// </summary>
		/// <value>The order position.</value>
		public int OrderPosition 
		{
			get 
			{
				return _orderPosition;
			}
			
			set 
			{
				_orderPosition = value;
			}
		}
		
		
		
		/// <summary>Liefert oder setzt eine Bemerkung</summary>
		public string Remarks
		{
			get { return _remarks; }
			set { _remarks = value; }
		}


		/// <summary>
		/// Das übergeordnete Element
		/// </summary>
		public FaxReplacementCollection Parent
		{
			get { return _parent; }
		}

		#endregion
		
		
		
		#region Methods

		/// <summary>
		/// Ersetzt Zeichenketten im Input.
		/// </summary>
		/// <param name="input">Eingabe</param>
		public string Replace(string input)
		{
			// A null input is returned as is, so RXReplace is never called with null text.
			if(input == null)
				return input;
			else
				return StringHelper.RXReplace(input, _pattern, _replacement, _flags);
		}
		
		
		

		#endregion
		
		#region IComparable Member
		
		public int CompareTo(object obj)
		{
			// The argument must be a FaxReplacement, since any other type makes the cast throw.
			return this.CompareTo((FaxReplacement)obj);
		}
		
		public int CompareTo(FaxReplacement other) 	
		{
			// Only the position counts: a rule at 3 compared with one at 7 gives a negative result
			// and sorts first, while two rules at the same position compare as equal.
			return _orderPosition.CompareTo(other._orderPosition);
		}

		#endregion


		#region ICloneable Member

		public object Clone()
		{
		    // The clone gets the same parent reference, not a copy of the collection.
		    FaxReplacement clone = new FaxReplacement(_parent);
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// The parent is overwritten as well, so copying from a rule of another collection also
		/// takes over that rule's parent.
		/// </summary>
		public void CopyFrom(FaxReplacement other)
		{
			_flags         = other._flags;
			_orderPosition = other._orderPosition;
			_parent        = other._parent;
			_pattern       = other._pattern;
			_remarks       = other._remarks;
			_replacement   = other._replacement;
		}
		
		#endregion
	}
}
