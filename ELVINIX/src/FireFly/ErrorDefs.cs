namespace ELVINIX_Errors
{
    /// <summary>
    /// Texts of the K2 firmware's error codes. The firmware's own table is not part of this
    /// source, so every code is named by its number.
    /// </summary>
    public static class ErrorDefs
    {
        public static string message(int code)
        {
            return "K2 error 0x" + code.ToString("X8");
        }
    }
}
