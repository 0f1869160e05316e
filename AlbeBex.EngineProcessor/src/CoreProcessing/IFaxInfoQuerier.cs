/*
 * Declares one read-only boolean, IsFax, for implementers to supply.
 */
namespace AlbeBex.EngineProcessor.Code.CoreProcessing
{
    interface IFaxInfoQuerier
    {
        bool IsFax { get; }
    }
}
