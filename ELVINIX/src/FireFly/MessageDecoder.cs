/*
 * Turns one packet of 32-bit words into a line of display text. The first word picks the message
 * kind, and the words after it are formatted in a layout fixed for that kind. decodeMessage leaves
 * the kind it chose in the public MessageType field, so callers read that field after each call.
 * Words that carry floats or signed numbers are reread bit for bit through the overlaid IntToFloat
 * struct, not converted by value. Error codes become text through ErrorDefs for K2 errors and
 * through the VdkErrorCodes member names for VDK errors.
 */
using System;
using System.Linq;
using System.Text;
using ELVINIX_Errors;

namespace ELVINIX.FireFly
{
    class MessageDecoder
    {
        /// <summary>
        /// Each value from PPS_STATUS (0) to SEND_DATA (13) equals the first-word code that
        /// decodeMessage maps to it, and UNKNOWN (-1) marks codes outside that range. decodeMessage
        /// still assigns every case by name.
        /// </summary>
        public enum MessageTypes
                                    {
                                    UNKNOWN = -1,
                                    PPS_STATUS,
                                    K2_ERROR,
                                    VDK_ERROR,
                                    TEMP_MESSAGE,
                                    MEM_ALLOC,
                                    AGC_INFO,
                                    STACK_INFO,
                                    SCHED,
                                    MEASUREMENT_STATUS,
                                    UMTS_STATS_LAG,
                                    UMTS_STATS_GROUP,
                                    MEAS_SIZE,
                                    FREQ_LOCK,
                                    SEND_DATA,
                                    };
        /// <summary>
        /// All three fields share offset 0, so the same four bytes can be read as unsigned, signed
        /// or float without any numeric conversion.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        struct IntToFloat
        {
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal uint uintValue;
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal float floatValue;
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal int intValue;
        }
        /// <summary>
        /// Holds the kind chosen by the latest decodeMessage call and is overwritten on every call,
        /// including unknown ones.
        /// </summary>
        public MessageTypes MessageType;
        /// <summary>
        /// Assumes the packet holds at least as many words as the chosen case indexes, for example
        /// nine words for code 0 or 6. Case order in the switch doesn't matter, because each case
        /// returns.
        /// </summary>
        public string decodeMessage(Packet packet)
        {

            switch (packet.Data[0])
            {

                case 0:
                    {
                        MessageType = MessageTypes.PPS_STATUS;
                        // The fixed widths keep columns aligned across lines. Word 4 is read as
                        // signed, and words 6 and 7 as floats, so 0x3F800000 in word 6 prints as "
                        // 1". The PadLeft after "X8" changes nothing, since X8 already yields
                        // eight characters.
                        return packet.Data[1].ToString().PadLeft(6) + "  " +
                               packet.Data[2].ToString("D1") + "  " +
                               packet.Data[3].ToString("X8").PadLeft(8) + " " +
                               uintIsInt(packet.Data[4]).ToString().PadLeft(9) + "  " +
                               packet.Data[5].ToString("D1").PadLeft(4) + "  " +
                               uintIsFloat(packet.Data[6]).ToString("F0").PadLeft(6) + "  " +
                               uintIsFloat(packet.Data[7]).ToString("F2").PadLeft(6) + "  " +
                               packet.Data[8].ToString().PadLeft(4);
                    }
                case 1:
                    {
                        MessageType = MessageTypes.K2_ERROR;
                        var errorMessage = decodeK2Error(packet.Data[1]);
                        // Only messages that contain "Not Started" get word 2 appended as the
                        // measurement id. All other K2 errors show the message alone.
                        if (errorMessage.Contains("Not Started"))
                        {
                            errorMessage += ": Measurement Id: " + packet.Data[2];
                        }
                        return "K2 Error: " + errorMessage;
                    }
                case 3:
                    {
                        MessageType = MessageTypes.TEMP_MESSAGE;
                        // Word 1 is the float's raw bit pattern, printed in default float
                        // formatting.
                        return (uintIsFloat(packet.Data[1])).ToString();
                    }
                case 2:
                    {
                        MessageType = MessageTypes.VDK_ERROR;
                        return "VDK Error: " + decodeVdkError(packet.Data[1]);
                    }
                case 4:
                    {
                        MessageType = MessageTypes.MEM_ALLOC;
                        return "Memory Alloc - Start: " + (packet.Data[1].ToString("X8").PadLeft(8)) + " Length: " + (packet.Data[2].ToString("X8").PadLeft(8));
                    }
                case 5:
                    {
                        MessageType = MessageTypes.AGC_INFO;
                        // F_Adc is a float fraction scaled to percent with one decimal, so 0.5f
                        // prints "50.0".
                        return "AGC: I_State: 0x" + (packet.Data[1].ToString("X8")) + " F_State: 0x" + (packet.Data[2].ToString("X8")) + " F_Adc %: " + ((uintIsFloat(packet.Data[3]) * 100).ToString("0.0"))
                        + " Over Range Recollects: " + packet.Data[4]
                        + " Under Range Recollects: " + packet.Data[5];
                    }
                case 6:
                    {
                        MessageType = MessageTypes.STACK_INFO;
                        // Words 1 to 4 each give four characters, which form a 16-character thread
                        // name. Stack sizes follow as plain unsigned numbers.
                        return "Thread: " + (itos(packet.Data[1])) + (itos(packet.Data[2])) + (itos(packet.Data[3])) + (itos(packet.Data[4])) + " Size1: " + packet.Data[5] + " Max1: " + (packet.Data[6]) + " Size2: " + (packet.Data[7]) + " Max2: " + (packet.Data[8]);
                    }
                case 7:
                    {
                        MessageType = MessageTypes.SCHED;
                        // Any nonzero word 2 counts as an overrun.
                        return "Measurement: " + packet.Data[1] + " Overrun? " + ((packet.Data[2] == 0) ? "False" : "True");
                    }
                case 8:
                    {
                        MessageType = MessageTypes.MEASUREMENT_STATUS;
                        // The measurement id is read from word 2, and word 1 isn't used here.
                        return "Measurement: " + packet.Data[2] + " Stopped. ";
                    }
                case 13:
                    {
                        MessageType = MessageTypes.SEND_DATA;
                        return "Measurement: " + packet.Data[2] + " requests " + packet.Data[3] + " samples.";
                    }
                case 9:
                    {
                        MessageType = MessageTypes.UMTS_STATS_LAG;
                        return "Umts Lag Stats: 0: " + packet.Data[1] + ", 1: " + packet.Data[2] + ", 2: " + packet.Data[3];
                    }
                case 10:
                    {
                        MessageType = MessageTypes.UMTS_STATS_GROUP;
                        return "Umts Group Stats: 0: " + packet.Data[1] + ", 1: " + packet.Data[2] + ", 2: " + packet.Data[3] + ", 3: " + packet.Data[4] + ", 4: " + packet.Data[5];
                    }
                case 11:
                    {
                        MessageType = MessageTypes.MEAS_SIZE;
                        return "Measurement Type: " + packet.Data[1] + ", Size: " + packet.Data[2];
                    }
                case 12:
                    {
                        MessageType = MessageTypes.FREQ_LOCK;
                        return packet.Data[1].ToString();
                    }
            }
            // Codes with no case fall through to a hex dump of every word, including the type
            // word. Each word is prefixed ", 0x", so the text begins "Unknown Type: , 0x".
            var builder = new StringBuilder();
            builder.Append("Unknown Type: ");
            for (int i = 0; i < packet.Data.Count; i++)
            {
                builder.Append(", 0x").Append((packet.Data[i]).ToString("X8"));
            }
            MessageType = MessageTypes.UNKNOWN;
            return builder.ToString();
        }
        /// <summary>
        /// The least significant byte becomes the first character. For example, 0x64636261 yields
        /// "abcd". Zero bytes become spaces, so a name shorter than four characters keeps a width
        /// of four. The loop direction doesn't change the result, because each index is written
        /// once.
        /// </summary>
        static string itos(uint word)
        {
            char[] characters = new char[4];
            for (int index = 3; index >= 0; index--)
            {
                // Shifting by index*8 and taking modulo 256 isolates one byte, and the cast treats
                // it as a character code from 0 to 255.
                var character = (char)((word >> (index * 8)) % 256);
                if (character == 0)
                {
                    characters[index] = ' ';
                }
                else
                {
                    characters[index] = character;
                }
                
            }
            return new string(characters);
        }
        static string decodeK2Error(uint errorCode)
        {
            // The unsigned code is cast to int, so values at or above 0x80000000 arrive as
            // negative numbers.
            return ErrorDefs.message((int)errorCode);
        }
        /// <summary>
        /// Starting at 0x80000000, each member without a value is one more than the one before it.
        /// The explicit 0x80000007 equals the value kInvalidPriority would get anyway. Inserting or
        /// removing a member shifts every later value and changes which name a received code
        /// decodes to.
        /// </summary>
        enum VdkErrorCodes : uint
        {
            kUnknownThreadType = 0x80000000,
            kUnknownThread,
            kInvalidThread,
            kThreadCreationFailure,
            kUnknownSemaphore,
            kUnknownEventBit,
            kUnknownEvent,
            kInvalidPriority = 0x80000007,
            kInvalidDelay,
            kSemaphoreTimeout,
            kEventTimeout,
            kBlockInInvalidRegion,
            kDbgPossibleBlockInRegion,
            kInvalidPeriod,
            kAlreadyPeriodic,
            kNonperiodicSemaphore,
            kDbgPopUnderflow,
            kBadIoId,
            kBadDeviceDescriptor,
            kOpenFailure,
            kCloseFailure,
            kReadFailure,
            kWriteFailure,
            kIoCtlFailure,
            kBadIoTemplateId,
            kInvalidDeviceFlag,
            kDeviceTimeout,
            kDeviceFlagCreationFailure,
            kMaxCountExceeded,
            kSemaphoreCreationFailure,
            kSemaphoreDestructionFailure,
            kPoolCreationFailure,
            kInvalidBlockPointer,
            kInvalidPoolParms,
            kInvalidPoolId,
            kErrorPoolNotEmpty,
            kErrorMallocBlock,
            kMessageCreationFailure,
            kInvalidMessageId,
            kInvalidMessageOwner,
            kInvalidMessageChannel,
            kInvalidMessageRecipient,
            kMessageTimeout,
            kMessageInQueue,
            kInvalidTimeout,
            kInvalidTargetDsp,
            kIoCreateFailure,
            kHeapInitialisationFailure,
            kInvalidHeapId,
            kNewFailure,
            kInvalidMarshalledType,
            kUncaughtException,
            kAbort,
            /* Internal error to trap use of any invalid mask bit */
            kInvalidMaskBit,
            /* Internal error to trap a thread entering an unsupported status */
            kInvalidThreadStatus,
            /* Internal error raised after a stack overflow check */
            kThreadStackOverflow,
            kMaxIdExceeded,
            kThreadDestroyedInInvalidRegion,
            kNotMutexOwner,                 /* Calling thread is not the owner of the declared mutex. Unlocking operation ignored */
            kMutexNotOwned,                 /* You can't query the owner of an unlocked mutex */
            kMutexCreationFailure,
            kMutexDestructionFailure,       /* You can't destroy a mutex which is not in the unlocked state */
            kMutexSpaceTooSmall,
            kInvalidMutexId,
            kInvalidMutexOwner,
            kApiUsedfromIsr,
            kMaxHistoryEventExceeded,
            kInvalidPointer,
            kIntsAreDisabled,
            kRescheduleIntIsMasked,
            kNoError,
            kFirstUserError,
            kLastUserError,
        };
        static string decodeVdkError(uint errorCode)
        {
            // Enum.GetName returns null for a code with no member, and string concatenation
            // renders null as empty, so the output becomes just "VDK Error: ".
            return Enum.GetName(typeof(VdkErrorCodes), errorCode);
        }
        static float uintIsFloat(uint value)
        {
            // The initializers run in order, so uintValue is written last and its bits replace the
            // zeros written through the other fields. The returned float is the IEEE 754 reading
            // of those bits.
            var intToFloat = new IntToFloat
                                 {
                                     floatValue = 0,
                                     intValue = 0,
                                     uintValue = value
                                 };
            return intToFloat.floatValue;
        }
        static int uintIsInt(uint value)
        {
            // Uses the same overlay to read the word as two's complement, so 0xFFFFFFFF returns
            // -1, and values below 0x80000000 come back unchanged.
            var intToFloat = new IntToFloat
            {
                floatValue = 0,
                intValue = 0,
                uintValue = value
            };
            return intToFloat.intValue;
        }
    }
}
