/*
 * Lists the SSB patterns CASE_A to CASE_E, numbered 1 to 5, so no member is 0.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VelreFen.ViCom.Net.NR;

namespace VelreFen.ViCom.Net.NR
{
    public class SSBPattern
    {
        public SSBPattern()
        {

        }
        public enum Type
        {

            CASE_A = 1,

            CASE_B = 2,

            CASE_C = 3,

            CASE_D = 4,

            CASE_E = 5
        }

    };
}
