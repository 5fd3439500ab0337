/*
 * Settable implementation of the multi-grid session's user name.
 */
namespace Applications.Epu.Datamodel
{
    public class MultiGridSession : IMultiGridSession
    {
        public string AthenaUserName { get; set; }
    }
}
