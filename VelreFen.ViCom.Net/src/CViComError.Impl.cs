using System;

namespace VelreFen.ViCom.Net
{
    public partial class CViComErrorConverter
    {
        /// <summary>
        /// A C++ exception from the native layer is always an error: it is thrown as INTERNAL with
        /// its what() text.
        /// </summary>
        public unsafe static void Convert(std.exception* pException)
        {
            throw new CViComError(ViComErrorCode.INTERNAL, new string(pException->what));
        }
    }
}
