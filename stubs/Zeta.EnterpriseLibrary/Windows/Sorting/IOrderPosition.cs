// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): items of a list that keeps its
// order in an order position.
namespace Zeta.EnterpriseLibrary.Windows.Sorting
{
    public enum AsynchronousMode
    {
        Synchronous
    }

    public interface IOrderPosition
    {
        int OrderPosition { get; set; }

        /// <summary>Stores the current order position of the item.</summary>
        void StoreOrderPosition(object threadPoolManager, object postExecuteCallback, AsynchronousMode asynchronousMode, object userValue);
    }
}
