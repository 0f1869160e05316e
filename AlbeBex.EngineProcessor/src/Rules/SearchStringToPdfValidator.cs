using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlbeBex.EngineProcessor.Code.Rules
{
    /// <summary>
    /// Checks expressions against extracted PDF text. A leading or trailing "%" drops the
    /// word-boundary requirement on that side of the expression.
    /// </summary>
    public class SearchStringToPdfValidator
    {
        private string pdfContent;
        private int lastFoundSearchIndex;

        public readonly string wildcard = "%";
        public readonly string linefeed = @"\r\n";
        
        public SearchStringToPdfValidator(string pdfContent)
        {
            this.pdfContent = pdfContent;
        }

        /// <summary>
        /// Checks if the search strings match the pdf content.
        /// Multiple search strings may be separated by a semicolon.
        /// If the search expression(s) start with a wildcard, there is no need for
        /// a space before the expression.
        /// If the search expression(s) end with a wildcard, there is no need for
        /// a space after the expression.
        /// </summary>
        /// <param name="searchstring">The expression to use for search. A '%' will work as a wildcard.</param>
        /// <returns>a boolean indicating if the search succeeded</returns>
        public bool DoesSearchStringMatch(string searchstring)
        {
            // Every semicolon-separated expression must match. For example, "Invoice;%Total" needs
            // "Invoice" bounded on both sides, and "Total" followed by a non-alphanumeric
            // character or the end of the text.
            string[] expressions = searchstring.Split(';');

            foreach (string expr in expressions)
            {
                // Every "%" is removed, including inner ones, so "a%b" searches for the literal
                // "ab". Contains is case-sensitive.
                string pureExpr = expr.Replace(wildcard, string.Empty);
                if (!pdfContent.Contains(pureExpr))
                {
                    return false;
                }
                bool startsWithWildcard = expr.StartsWith(wildcard);
                bool endsWithWildcard = expr.EndsWith(wildcard);
                // Both checks share lastFoundSearchIndex. The after-check starts where the
                // before-check found its match and moves on only to occurrences that meet the
                // before-check too, so both sides are met by the same occurrence.
                bool spaceBefore = startsWithWildcard || IsSpaceBeforeExpression(pureExpr);
                bool spaceAfter = IsSpaceAfterExpression(pureExpr, !startsWithWildcard);
                if (!startsWithWildcard && !spaceBefore)
                {
                    return false;
                }
                if (!endsWithWildcard && !spaceAfter)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if there is a space after the search expression (or the last pattern in the expression if it contains multiple patterns)
        /// </summary>
        /// <param name="expression">The search expression</param>
        /// <param name="spaceBeforeNeeded">Whether a later occurrence must have a space before it too</param>
        /// <returns>A boolean indicating if a space was found</returns>
        private bool IsSpaceAfterExpression(string expression, bool spaceBeforeNeeded)
        {
            while(lastFoundSearchIndex >= 0)
            {
                //Search for the first occurence of the expression, starting from the last found index
                lastFoundSearchIndex = pdfContent.IndexOf(expression, lastFoundSearchIndex);

                //if the expression could not be found any more, break the loop, set the lastfoundIndex and return false
                if (lastFoundSearchIndex < 0)
                {
                    break;
                }

                //Check if the expression ends at the end of the search content
                if (lastFoundSearchIndex + expression.Length + 1 > pdfContent.Length)
                {
                    //reset lastFoundSearchIndex
                    lastFoundSearchIndex = 0;
                    return true;
                }

                // Any character other than an ASCII letter or digit counts as a boundary, so "é"
                // or "_" after the match passes.
                Regex regex = new Regex("[^A-Za-z0-9]");
                if(regex.Match(pdfContent.Substring(lastFoundSearchIndex + expression.Length, 1)).Success)
                {
                    //reset lastFoundSearchIndex
                    lastFoundSearchIndex = 0;
                    return true;
                }

                // Advancing one past the match start lets IndexOf find overlapping later
                // occurrences.
                lastFoundSearchIndex++;

                if (spaceBeforeNeeded && !IsSpaceBeforeExpression(expression))
                {
                    return false;
                }

                if(lastFoundSearchIndex >= pdfContent.Length)
                {
                    break;
                }
            }

            //reset lastFoundSearchIndex
            lastFoundSearchIndex = 0;
            return false;
        }

        /// <summary>
        /// Checks if there is a space before the search expression (or the first pattern in the expression if it contains multiple patterns)
        /// </summary>
        /// <param name="expression">The search expression</param>
        /// <returns>A boolean indicating if a space was found</returns>
        private bool IsSpaceBeforeExpression(string expression)
        {
            while (lastFoundSearchIndex >= 0)
            {
                //Search for the first occurence of the expression, starting from the last found index
                lastFoundSearchIndex = pdfContent.IndexOf(expression, lastFoundSearchIndex);

                //if the expression could not be found any more, break the loop, set the lastfoundIndex and return false
                if (lastFoundSearchIndex < 0)
                {
                    break;
                }

                //Check if the expression is at the start of the search content
                if (lastFoundSearchIndex == 0)
                {
                    //reset lastFoundSearchIndex
                    lastFoundSearchIndex = 0;
                    return true;
                }

                Regex regex = new Regex("[^A-Za-z0-9]");
                // Only the single character directly before the match is tested.
                if (regex.Match(pdfContent.Substring(lastFoundSearchIndex - 1, 1)).Success)
                {
                    return true;
                }

                lastFoundSearchIndex++;

                if (lastFoundSearchIndex >= pdfContent.Length)
                {
                    break;
                }
            }

            //reset lastFoundSearchIndex
            lastFoundSearchIndex = 0;
            return false;
        }
    }
}
