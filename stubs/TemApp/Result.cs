// Stand-in for TemApp.Core.Utilities.Tasks (the maker's utility library): the outcome of a check.
namespace TemApp.Core.Utilities.Tasks
{
    public class Result
    {
        private Result(bool succeeded, string message)
        {
            Succeeded = succeeded;
            Message = message;
        }

        public bool Succeeded { get; }

        public string Message { get; }

        public static Result Ok() => new Result(true, string.Empty);

        public static Result Failed(string message) => new Result(false, message);
    }
}
