/*
 * Turns native ViCom error records into managed CViComError exceptions that carry the numeric code
 * and the message text. The static Convert throws at once when the record's code is non-zero,
 * while ConvertNoThrow returns the exception or null. A CViComErrorConverter instance keeps a
 * pointer to either a native error record or a native std.exception. It converts that pointer only
 * when disposed through Dispose(true), so wrapping a native call in a using block raises any
 * pending error when the block ends.
 */
using System;
using VelreFen.ViCom.Net;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// CsViComError enthaelt alle Daten einer ViCom-API Fehlermeldung.
    /// </summary>
    public class CViComError : Exception
    {
        public readonly ViComErrorCode ErrorCode;
        public readonly string ErrorString;

        public CViComError(ViComErrorCode dwErrorCode, string pszErrorString) : base(pszErrorString)
        {
            ErrorCode = dwErrorCode;
            ErrorString = pszErrorString;
        }

        /// <summary>
        /// The raw code is cast to the enum unchecked, so any value is kept even if no enum member
        /// has it.
        /// </summary>
        public CViComError(uint dwErrorCode, string pszErrorString) : base(pszErrorString)
        {
            ErrorCode = (ViComErrorCode)dwErrorCode;
            ErrorString = pszErrorString;
        }

        public CViComError() : base()
        {
        }
    }

    /// <summary>
    /// Hilfsklasse, die alle noch nicht konvertierte ViCom-Fehlermeldungen entgegennimmt und als C#-Exception wirft.
    /// </summary>
    public partial class CViComErrorConverter : IDisposable
    {

        /// <summary>
        /// ist eine Fehlermeldung enthalten, dann wird eine C#-Exception geworfen.
        /// </summary>
        /// <param name="rViComError">Fehlermeldung</param>
        public unsafe static void Convert(VelreFen.ViCom.CViComError* rViComError)
        {
            // A code of zero means no error, and the record's text is then ignored.
            if (rViComError->dwErrorCode != 0)
            {
                string pszErrorString = new string(rViComError->acErrorString);
                throw new CViComError(rViComError->dwErrorCode, pszErrorString);
            }
        }


        public unsafe static CViComError ConvertNoThrow(VelreFen.ViCom.CViComError* rViComError)
        {
            CViComError csViComError = null;
            if (rViComError->dwErrorCode != 0)
            {
                string pszErrorString = new string(rViComError->acErrorString);
                csViComError = new CViComError(rViComError->dwErrorCode, pszErrorString);
            }
            return csViComError;
        }

        unsafe public CViComErrorConverter(std.exception* pException)
        {
            m_rViComError = null;
            m_pException = pException;
        }

        unsafe public CViComErrorConverter(VelreFen.ViCom.CViComError* rViComError)
        {
            m_pException = null;
            m_rViComError = rViComError;
        }

        /// <summary>
        /// The error record is converted before the exception pointer; if it throws, the second
        /// conversion is not reached.
        /// </summary>
        unsafe private void ConvertPendingErrors()
        {
            if (m_rViComError != null)
            {
                Convert(m_rViComError);
            }
            if (m_pException != null)
            {
                Convert(m_pException);
            }
        }

        // Interface IDisposable
        protected virtual void Dispose(bool bExceptionThrowAllowed)
        {
            // Only the Dispose(true) path converts, so Dispose() itself may throw; Dispose(false)
            // does nothing.
            if (bExceptionThrowAllowed)
            {
                ConvertPendingErrors();
            }
        }

        // Interface IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Implementierung
        unsafe private VelreFen.ViCom.CViComError* m_rViComError;
        unsafe private std.exception* m_pException;
    }
}
