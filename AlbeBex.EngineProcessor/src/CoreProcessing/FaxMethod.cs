/*
 * Two fax method values: Old is zero and New is one.
 */
namespace AlbeBex.EngineProcessor.Code.CoreProcessing
{
    public enum FaxMethod
    {
        Old = 0,
        New = 1
    }
}
