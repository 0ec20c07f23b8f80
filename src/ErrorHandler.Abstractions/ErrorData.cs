/*
 * Has the same shape as CustomErrorData: a Gere flag, name, message, stack trace and a nested
 * inner error of its own type.
 */
namespace ErrorHandler.Abstractions
{
    public class ErrorData
    {
        public bool Gere { get; set; }
        public string ExceptionName { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public ErrorData InnerError { get; set; }
    }
}
