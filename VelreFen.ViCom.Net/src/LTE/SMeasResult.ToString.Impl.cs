using System;

namespace VelreFen.ViCom.Net {
    namespace LTE {

        public partial class SMeasResult {

            /// <summary>
            /// value rounded up to the next multiple of alignment (ToString's bound for the
            /// entries that are counted in eighths).
            /// </summary>
            private static uint Align(uint value, uint alignment)
            {
                return (value + alignment - 1) / alignment * alignment;
            }
        }
    }
}
