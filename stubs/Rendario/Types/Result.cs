// Stand-in for Rendario.Applications.Common.Types (the maker's common types): the outcome of a check, with its message.
namespace Rendario.Applications.Common.Types
{
    public class Result
    {
        public Result(bool succeeded, string message)
        {
            Succeeded = succeeded;
            Message = message;
        }

        public bool Succeeded { get; }

        public string Message { get; }
    }
}
