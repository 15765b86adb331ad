/*
 * Sends blocking queries to a device through the Packeter and decodes the replies. Each query
 * method clears the shared _waitForResponse flag, sends its request, then waits until handlePacket
 * sets the flag or the timeout passes. handlePacket stores each reply in a field (serial number,
 * model, option, date code, DAC result) or turns EEPROM replies into frames. Because every query
 * shares one flag and these fields, a query should finish before the next one starts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using ELVINIX.Common;
using ELVINIX.Frames;
using ELVINIX.FireFly;

namespace ELVINIX.Measurements
{
	internal class Command : MeasBase
	{
		/// <summary>
		/// Overlays four bytes on one uint, so char0 to char3 follow the word's in-memory byte
		/// order, which depends on platform endianness.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct WordToChar
		{
			[FieldOffset(0)]
			internal uint word;
			[FieldOffset(0)]
			internal readonly byte char0;
			[FieldOffset(1)]
			internal readonly byte char1;
			[FieldOffset(2)]
			internal readonly byte char2;
			[FieldOffset(3)]
			internal readonly byte char3;
		}

		private readonly Packeter _packeter;

		/// <summary>
		/// Cleared before each request and set by handlePacket when any reply arrives.
		/// </summary>
		private readonly BoolSem _waitForResponse = new BoolSem();
		private bool _pgmDacResult;
		private string _serialNumber = "";
		private string _model = "";
		private string _option = "";
		private uint _k2DataCode;

		internal Command(int measurementId, Packeter packeter) : base(measurementId, packeter)
		{
			_packeter = packeter;
		}

		internal override List<FrameBase> handlePacket(int driverId, Packet packet)
		{
			var frames = new List<FrameBase>(1);
			// The first data word names the reply kind; the remaining words carry its payload.
			switch (packet.Data[0])
			{
				case ((int)Packeter.QueryEnum.Ack):
					break;
				case (int)Packeter.QueryEnum.Init:
					break;
				case (int)Packeter.QueryEnum.SetPgmDacComplete:
					break;
				case ((int)Packeter.QueryEnum.GetSerialNumber):
					_serialNumber = toString(packet.Data);
					break;
				case ((int)Packeter.QueryEnum.GetDateCode):
					_k2DataCode = packet.Data[1];
					break;
				case ((int)Packeter.QueryEnum.PgmDac):
					_pgmDacResult = (packet.Data[1] != 0 );
					break;
				case ((int)Packeter.QueryEnum.GetModel):
					_model = toString(packet.Data);
					break;
				case ((int)Packeter.QueryEnum.GetOption):
					_option = toString(packet.Data);
					break;
				// Word 1 holds the byte count; the bytes are packed four per word from word 2,
				// most significant first. For example, i = 5 reads word 3 with shift 16, its
				// second-highest byte.
				case ((int)Packeter.EepromQueryEnum.Read): // Read from EEPROM
					var eePromFrame = new EePromFrame(driverId, MeasurementId);
					//Get the data byte size
					var n = packet.Data[1];
					eePromFrame.Data = new byte[n];
					for (var i = 0; i < n; i++)
					{
						var word = i/4 + 2;
						var shift = 8*(3 - i%4);
						eePromFrame.Data[i] = (byte)((packet.Data[word] >> shift) & 0xff);

					}
					frames.Add(eePromFrame);
					break;
				case ((int)Packeter.EepromQueryEnum.Write): //Write of EEPROM
					var eePromWriteFrame = new EePromWriteFrame(driverId, MeasurementId);
					// Word 1 of a write reply is copied as the write status.
					eePromWriteFrame.status = packet.Data[1];
					frames.Add(eePromWriteFrame);
					break;
			}
			// Set for every packet, matched or not, so a waiting query wakes on any reply.
			_waitForResponse.set();
			return frames;
		}

		internal bool pgmDacValue(int dac, float temperature)
		{
			log.Info("pgmDacValue, DAC: " + dac + " temperature: " + temperature);
			_waitForResponse.clear();
			_packeter.pgmDacValue(dac, temperature);
			// True only if a reply arrives within 60 seconds and its result word was nonzero.
			return (_waitForResponse.wait(60000) && _pgmDacResult);
		}

		internal bool ack()
		{
			log.Info("Send ackMe");
			_waitForResponse.clear();
			_packeter.sendAckCommand(0);
			// Returns whether any reply arrived within one second.
			return _waitForResponse.wait(1000);
		}

		internal string getSerialNumber()
		{
			log.Info("getSerialNumber");
			_waitForResponse.clear();
			_packeter.getSerialNumber();
			// The wait result is ignored, so on timeout the previous or initial value is returned.
			_waitForResponse.wait(1000);
			return _serialNumber;
		}

		internal string getModel()
		{
			log.Info("getModel");
			_waitForResponse.clear();
			_packeter.getModel();
			_waitForResponse.wait(1000);
			return _model;
		}

		internal string getOption()
		{
			log.Info("getOption");
			_waitForResponse.clear();
			_packeter.getOption();
			_waitForResponse.wait(1000);
			return _option;
		}

		internal uint getDateCode()
		{
			log.Info("getDateCode");
			_waitForResponse.clear();
			_packeter.getDateCode();
			_waitForResponse.wait(1000);
			return _k2DataCode;
		}

		/// <summary>
		/// Builds up to 16 characters from words 1 to 4, four per word, then cuts the text at the
		/// first space.
		/// </summary>
		private static string toString(List<uint> words)
		{
			var converter = new WordToChar();
			var sb = new StringBuilder(16);
			for (var i = 1; i < 5; i++)
			{
				converter.word = words[i];
				sb.Append((char)converter.char0);
				sb.Append((char)converter.char1);
				sb.Append((char)converter.char2);
				sb.Append((char)converter.char3);
			}
			var result = sb.ToString();
			var n = result.IndexOf(' ');
			// A reply with no space at all is kept whole.
			result = n >= 0 ? result.Substring(0, n) : result;
			return result;
		}

		private static readonly Logger log = Logger.GetLogger(typeof(Command));
	}
}
