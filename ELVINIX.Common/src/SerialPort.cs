/*
 * Lists the serial ports registered under the local machine's HARDWARE\DEVICEMAP\SERIALCOMM
 * registry key and sorts them by port number. ComPorts refills itself from the key's values, and
 * ComportCompare orders names by the digits after their first three characters, so COM2 precedes
 * COM10.
 */
using System;
using System.Collections;
using System.IO.Ports;
using Microsoft.Win32;

namespace ELVINIX.Common
{
    class ComPorts : ArrayList
    {
        public ComPorts(int size)
            : base(size)
        {

        }

        /// <summary>
        /// Updates com port list.
        /// </summary>
        public void RefeshComPortList()
        {
            // The list is cleared first; when the key is missing it stays empty and no sort runs.
            this.Clear();
            if (this.BuildComPortList())
            {
                //
                // Sort the Serial Port List
                //
                System.Collections.IComparer IComp = new ComportCompare();
                this.Sort(IComp);
            }
        }

        /// <summary>
        /// Method to collect all the com port names.
        /// </summary>
        private bool BuildComPortList()
        {
            RegistryKey RootKey = Microsoft.Win32.Registry.LocalMachine;
            RegistryKey SubKey = RootKey.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM", false);
            if (SubKey == null)
            {
                return false;
            }
            else
            {
                string[] Names = SubKey.GetValueNames();
                foreach (string Value in Names)
                {
                    // Stores each value's data, which the comparer later casts to string, not the
                    // registry value name.
                    this.Add(SubKey.GetValue(Value));
                    //this add in all the serial avaliable serial ports 
                }
                SubKey.Close();

                return true;
            }
        }
    }

    class ComportCompare : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {
            string Port1Number = (string)x;
            string Port2Number = (string)y;
            // Expects a three-character prefix followed by an integer, so "COM10" gives 10; a
            // shorter or non-numeric name makes int.Parse throw and aborts the sort.
            int IPort1Number = int.Parse(Port1Number.Substring(3, Port1Number.Length - 3));
            int IPort2Number = int.Parse(Port2Number.Substring(3, Port2Number.Length - 3));
            if (IPort1Number < IPort2Number)
                return -1;
            else if (IPort1Number <= IPort2Number)
                return 0;
            else
                return 1;
        }
    }
}
