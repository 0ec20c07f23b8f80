/*
 * Carries one error for display: a Gere flag, exception name, message, stack trace and a nested
 * inner error of the same type.
 */
namespace ErrorHandler.Abstractions
{
    public class CustomErrorData
    {
        public bool Gere { get; set; }
        public string ExceptionName { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public CustomErrorData InnerError { get; set; }
    }
}
