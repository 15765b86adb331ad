/*
 * Keeps the u-blox receiver's aiding data (INI, HUI, almanac, ephemeris) saved on disk and sends
 * it back to the receiver at start-up. A background thread first asks the receiver for its current
 * aiding data into Rcvr, loads aid.bin into _disk and assist.bin into _assist, merges assist into
 * disk and disk into Rcvr, and sends Rcvr when that merge added anything. After that it waits for
 * 3D fixes and re-reads the receiver's data into Rcvr at growing intervals, merging it into _disk
 * and rewriting aid.bin whenever something changed. The nested Ini, Hui, Alm and Eph holders share
 * one takePacket/merge/write/send/clear shape, and Data bundles one of each with the timestamp
 * that decides which set counts as newer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ELVINIX.Common;
using ELVINIX.FireFly;

namespace ELVINIX.FireFly
{
    internal class GpsUBloxAid
    {
        internal enum PacketSource
        {
            NONE = 0,
            FILE = 1,
            RECEIVER = 2,
            ASSIST = 3
        };

        /// <summary>
        /// Receiver whose ThreeDLock, queryAidingData and percent-complete value drive the aiding
        /// loop.
        /// </summary>
        private readonly GpsUBlox _gpsUblox;
        /// <summary>
        /// Static, so it holds the thread of the most recently constructed instance, which is the
        /// one stop joins.
        /// </summary>
        private static Thread _aidingThread;
        /// <summary>
        /// Cleared by stop or by a getData failure; the state loop and the wait in requestData both
        /// check it, so clearing it ends the thread.
        /// </summary>
        private bool _threadRun = true;

        /// <summary>
        /// Contents of aid.bin plus merged receiver data; this is the set written back to disk.
        /// </summary>
        private readonly Data _disk = new Data();
        /// <summary>
        /// Internal so incoming receiver packets can be fed in through takePacket; requestData only
        /// watches its LastPacket.
        /// </summary>
        internal Data Rcvr = new Data();
        private readonly Data _assist = new Data();

        #region Logger
        private static readonly Logger log = Logger.GetLogger(typeof(GpsUBloxAid));
        #endregion

        /// <summary>
        /// The aiding thread starts right away, so the receiver must be ready to answer
        /// queryAidingData.
        /// </summary>
        public GpsUBloxAid(GpsUBlox gpsUBlox)
        {
            log.Debug("GpsUBloxAid: Start.");
            _gpsUblox = gpsUBlox;
            _aidingThread = new Thread(ubloxAiding);
            _aidingThread.Start();
        }

        private enum ThreadState
        {
            WAIT3_D,
            WAITAFTER3_D,
            COLLECT,
            PERIODIC
        }

        /// <summary>
        /// Body of the aiding thread: one load-merge-send pass, then a state loop that refreshes
        /// the stored data while the receiver holds a 3D fix.
        /// </summary>
        private void ubloxAiding()
        {
            Thread.CurrentThread.Name = "ubloxAiding";

            log.Debug("ubloxAiding: Start Thread.");

            // Get initial data from receiver.
            log.Debug("ubloxAiding: Request initial receiver data.");
            // False here means stop was called while waiting for the first answer, so nothing is
            // loaded or sent.
            if (!requestData())
            {
                return;
            }

            // Read from file.
            log.Debug("Read aiding file.");
            // A missing file leaves _disk empty with a default TimeStamp, so the merges below add
            // nothing from it.
            _disk.readFile(getPath() + "\\aid.bin");

            log.Debug("Read assist file.");
            _assist.readFile(getPath() + "\\assist.bin");

            log.Debug("Merge assist into aiding file.");
            _disk.merge(_assist);

            log.Debug("Merge aiding data into Receivers data.");
            // Rcvr.TimeStamp was just set to now by requestData, so file data is normally older
            // and only fills sections the receiver lacks or whose almanac week or ephemeris How is
            // zero.
            var iusage = Rcvr.merge(_disk);

            if (iusage > 0)
            {
                log.Debug("ubloxAiding: Send data to receiver.");
                Rcvr.send(_gpsUblox);
            }

            var state = ThreadState.WAIT3_D;
            // Counts successful 3D waits in WAITAFTER3_D and COLLECT, and seconds slept in
            // PERIODIC; reset after each getData.
            int threeDcnt = 0;
            while (_threadRun)
            {
                switch (state)
                {
                    #region WAIT3_D
                    case ThreadState.WAIT3_D:
                        // wait returns false after 5000 ms without a fix, and the loop just tries
                        // again.
                        if (_gpsUblox.ThreeDLock.wait(5000))
                        {
                            state = ThreadState.WAITAFTER3_D;
                            log.Debug("ubloxAiding: Got 3D, waiting for 30 3D seconds.");
                        }
                        break;
                    #endregion
                    #region WAITAFTER3_D
                    case ThreadState.WAITAFTER3_D:
                        Thread.Sleep(1000);
                        if (_gpsUblox.ThreeDLock.wait(5000))
                        {
                            // Pre-increment with > 5 means the sixth successful wait triggers the
                            // first getData.
                            if (++threeDcnt > 5)
                            {
                                state = ThreadState.COLLECT;
                                log.Debug("ubloxAiding: Got 5 3D seconds.");
                                try { getData(); }
                                catch(Exception ex)
                                {
                                    log.Error("Failed to getData: " + ex.Message);
                                    // Any getData failure ends the thread; it is never restarted.
                                    _threadRun = false;
                                }
                                threeDcnt = 0;
                            }
                        }
                        break;
                    #endregion
                    #region COLLECT
                    case ThreadState.COLLECT:
                        Thread.Sleep(1000);
                        if (_gpsUblox.ThreeDLock.wait(5000))
                        {
                            // Seventeen successful waits, about one a second, between refreshes in
                            // this state.
                            if (++threeDcnt > 15)
                            {
                                // Leaves COLLECT only once the almanac count from the previous
                                // getData has reached about 100 percent.
                                if (_gpsUblox.percentComplete() >= 0.999)
                                {
                                    state = ThreadState.PERIODIC;
                                }
                                log.Debug("ubloxAiding: Got 15 3D seconds.");
                                try { getData(); }
                                catch (Exception ex)
                                {
                                    log.Error("Failed to getData: " + ex.Message);
                                    _threadRun = false;
                                }
                                threeDcnt = 0;
                            }
                        }
                        break;
                    #endregion
                    #region PERIODIC
                    case ThreadState.PERIODIC:
                        Thread.Sleep(5000);
                        // No fix check here; 180 sleeps of 5 s reach 900, so the refresh runs
                        // about every 15 minutes.
                        threeDcnt += 5;
                        if (threeDcnt >= 15 * 60)
                        {
                            log.Debug("ubloxAiding: Waited 30 minutes, get data.");
                            try { getData(); }
                            catch (Exception ex)
                            {
                                log.Error("Failed to getData: " + ex.Message);
                                _threadRun = false;
                            }
                            threeDcnt = 0;
                        }
                        break;
                    #endregion
                }
            }
        }

        private static string getPath()
        {
            // The assembly's file path: the CodeBase URI, cut by 6 characters, gave a relative path
            // where the URI has "file:///" (Mono), so aid.bin could not be written.
            var exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!String.IsNullOrEmpty(exePath))
            {
                string tempPath = exePath + "\\Receiver";
                if (Directory.Exists(tempPath))
                {
                    tempPath += "\\u-blox";
                    if (Directory.Exists(tempPath))
                    {
                        return tempPath;
                    }
                }
            }
            // May be null or empty here, in which case callers build a path starting with "\\".
            return exePath;
        }
        /// <summary>
        /// The 6000 ms join covers the longest step in the loop, a 1 s sleep plus a 5 s fix wait;
        /// if the thread is still busy the call returns anyway.
        /// </summary>
        public void stop()
        {
            _threadRun = false;
            _aidingThread.Join(6000);
        }
        /// <summary>
        /// Re-reads the receiver's aiding data into an emptied Rcvr, updates the receiver's
        /// percent-complete from almanac coverage, and saves any improvement to aid.bin.
        /// </summary>
        private void getData()
        {
            log.Debug("getData: Getting data.");

            // get current page
            Rcvr.clear();

            // Get data starting with HUI
            if (!requestData())
            {
                log.Error("getData: requestData exited with no data.");
                return;
            }

            // How many alm packets were for in use satellites?
            int numAlm = Rcvr.AlmData.Pkts.Values.Count(alm => alm.Week != 0);

            // number of satellites flagged in use from hui
            uint healthyBits;
            // Without a HUI packet all 32 satellites are assumed in use.
            int numInUse = 32;
            if (Rcvr.HuiData.Pkt != null)
            {
                healthyBits = Rcvr.HuiData.Pkt.Health;
                numInUse = 0;
                // Counts the set bits of the 32-bit health mask, lowest bit first.
                for (int i = 0; i < 32; i++)
                {
                    if ((healthyBits & 0x01) != 0)
                    {
                        numInUse++;
                    }

                    healthyBits >>= 1;
                }
            }

            // Example: 24 almanacs with nonzero week and 30 health bits set give 24 / 30 = 0.8;
            // more almanacs than set bits would exceed 1.0 and is clamped below.
            _gpsUblox.setPercentComplete((float)numAlm / numInUse);
            if (_gpsUblox.percentComplete() > 1.0f)
            {
                _gpsUblox.setPercentComplete(1.0f);
            }

            log.Debug("getData: merge recever data to disk file.");
            // Rcvr's TimeStamp is normally later than _disk's, so receiver data replaces stored
            // data; the file is rewritten only when the merge reports a change.
            if (_disk.merge(Rcvr) > 0)
            {
                log.Debug("getData: writing data to file.");
                _disk.writeFile(getPath() + "\\aid.bin");
            }
        }

        /// <summary>
        /// Trys to solicit data from receiver.
        /// </summary>
        /// <returns>True if the data was gotten or aiding thread is stopping.</returns>
        private bool requestData()
        {
            if (!_threadRun)
            {
                // aidingThread is stopping, get out.
                return false;
            }

            // set last packet to an unreal time.
            Rcvr.LastPacket = new DateTime(1900, 1, 1);

            // ask for all aiding data
            _gpsUblox.queryAidingData();

            // Waits for the first packet and then for a 500 ms gap without packets; e.g. packets
            // at 0, 200 and 400 ms end the wait at the first check at or after 900 ms. If none
            // ever arrives, only stop ends the loop.
            while (_threadRun &&
                   (Rcvr.LastPacket.Year == 1900 || (DateTime.Now - Rcvr.LastPacket).TotalMilliseconds < 500))
            {
                Thread.Sleep(250);
            }

            // Marks this set as the receiver's current data, which later merges compare against.
            Rcvr.TimeStamp = DateTime.Now;

            return _threadRun;
        }
        /// <summary>
        /// Holds at most one INI packet, whose time fields send advances before sending.
        /// </summary>
        internal class Ini
        {
            internal GpsUBlox.PacketAidIni Pkt;

            internal void clear()
            {
                Pkt = null;
            }

            internal uint takePacket(GpsUBlox.PacketAidIni packet, bool newer)
            {
                if (packet == null)
                {
                    return 0;
                }

                // Bad packet?
                if ((packet.Flags & (0x01 | 0x02)) != (0x01 | 0x02))
                {
                    // Both flag bits 0x01 and 0x02 must be set or the packet is rejected.
                    return 0;
                }

                // An existing INI is replaced only when the caller says the source is newer.
                if (newer || Pkt == null)
                {
                    log.Info(Pkt == null ? "Ini.takePaket: Added INI" : "Ini.takePaket: Improved INI");
                    Pkt = packet;
                    return 1;
                }

                return 0;
            }

            /// <summary>
            /// Skips if Pkt is null, like the other sections.
            /// </summary>
            internal void write(BinaryWriter file)
            {
                if (Pkt == null)
                {
                    return;
                }

                // Writes the packet's serialized bytes; the file layout depends on each packet's
                // byteCommand output.
                var arr = Pkt.byteCommand();
                file.Write(arr.ToArray(), 0, arr.Count);
            }

            internal uint merge(GpsUBlox.PacketAidIni other, bool newer)
            {
                return takePacket(other, newer);
            }
            /// <summary>
            /// Fills in wn, tow, towns.  Send packet to gps.
            /// </summary>
            /// <param name="gpsUBlox">El receptore</param>
            /// <param name="timeStamp">dateTime of when the time was read from the receiver</param>
            internal void send(GpsUBlox gpsUBlox, DateTime timeStamp)
            {
                // Changes Pkt's time fields in place before sending it.
                if (Pkt == null)
                {
                    return;
                }

                // how long ago did we get the time.
                var tnow = DateTime.Now;
                // Time that has passed since the receiver's data was read, which is added to the
                // stored GPS time.
                var deltaT = tnow - timeStamp;

                // time, pt 2
                var dt = Pkt.Wn * 604800.0;
                dt += Pkt.Tow / 1000.0;
                dt += Pkt.TowNs / 1e9;
                dt += deltaT.TotalSeconds;

                // time pose
                Pkt.Wn = (UInt16)(dt / 604800.0);
                dt -= Pkt.Wn * 604800.0;
                Pkt.Tow = (UInt32)(dt * 1000.0);
                dt -= Pkt.Tow / 1000.0;
                Pkt.TowNs = (Int32)(dt * 1e9);

                Pkt.send(gpsUBlox);
            }
        }

        /// <summary>
        /// Holds one HUI packet and merges it section by section: health, UTC and Klobuchar
        /// parameters.
        /// </summary>
        internal class Hui
        {
            internal GpsUBlox.PacketAidHui Pkt;

            internal uint takePacket(GpsUBlox.PacketAidHui packet, bool newer)
            {
                if (packet == null)
                {
                    return 0;
                }

                // Bad packet?
                if ((packet.Flags & 0x03) != 0x03)
                {
                    // Bits 0x01 and 0x02 must both be set, so the health and UTC checks below
                    // always pass on the packet side and only the Klobuchar bit 0x04 can be
                    // absent.
                    return 0;
                }

                // The first packet is kept by reference, so later improvements change that same
                // object, which the Data it came from may still hold.
                if (Pkt != null)
                {
                    // Identical packet?
                    if (packet == Pkt)
                    {
                        return 0;
                    }

                    // Take parts of packet.
                    if ((packet.Flags & 0x01) != 0 && (newer || (Pkt.Flags & 0x01) == 0))
                    {
                        // A section is copied when the packet has it and either the source is
                        // newer or the stored packet lacks it.
                        Pkt.Health = packet.Health;
                        Pkt.Flags |= 0x01;
                    }

                    // Utc parameters.
                    if ((packet.Flags & 0x02) != 0 && (newer || (Pkt.Flags & 0x02) == 0))
                    {
                        Pkt.UtcA0 = packet.UtcA0;
                        Pkt.UtcA1 = packet.UtcA1;
                        Pkt.UtcDn = packet.UtcDn;
                        Pkt.UtcLs = packet.UtcLs;
                        Pkt.UtcLsf = packet.UtcLsf;
                        Pkt.UtcSpare = packet.UtcSpare;
                        Pkt.UtcTow = packet.UtcTow;
                        Pkt.UtcWnf = packet.UtcWnf;
                        Pkt.UtcWnt = packet.UtcWnt;
                        Pkt.Flags |= 0x02;
                    }

                    // Klobuchar parameters.
                    if ((packet.Flags & 0x04) != 0 && (newer || (Pkt.Flags & 0x04) == 0))
                    {
                        Pkt.KlobA0 = packet.KlobA0;
                        Pkt.KlobA1 = packet.KlobA1;
                        Pkt.KlobA2 = packet.KlobA2;
                        Pkt.KlobA3 = packet.KlobA3;
                        Pkt.KlobB0 = packet.KlobB0;
                        Pkt.KlobB1 = packet.KlobB1;
                        Pkt.KlobB2 = packet.KlobB2;
                        Pkt.KlobB3 = packet.KlobB3;
                        Pkt.Flags |= 0x04;
                    }
                    log.Debug("Hui.takePacket: Improved: HUI");
                    // Returns 1 whenever a stored packet existed and differed, even when no
                    // section was copied, so the merge counts it as a change.
                    return 1;
                }

                log.Debug("Hui.takePacket: Added: HUI");
                Pkt = packet;
                return 1;
            }

            internal void write(BinaryWriter file)
            {
                if (Pkt == null)
                {
                    return;
                }

                var arr = Pkt.byteCommand();
                file.Write(arr.ToArray(), 0, arr.Count);
            }

            internal uint merge(GpsUBlox.PacketAidHui other, bool newer)
            {
                return takePacket(other, newer);
            }

            internal void send(GpsUBlox gpsUBlox)
            {
                if (Pkt == null)
                {
                    return;
                }

                Pkt.send(gpsUBlox);
            }

            internal void clear()
            {
                Pkt = null;
            }
        }

        /// <summary>
        /// Almanac packets keyed by satellite id; getData counts the ones with a nonzero week.
        /// </summary>
        internal class Alm
        {
            internal readonly Dictionary<uint, GpsUBlox.PacketAidAlm> Pkts = new Dictionary<uint, GpsUBlox.PacketAidAlm>(32);

            /// <summary>
            /// Returns 1 when the packet is added or replaces the stored one, 0 otherwise.
            /// </summary>
            internal uint takePacket(GpsUBlox.PacketAidAlm packet, bool newer)
            {
                if (packet == null)
                {
                    return 0;
                }

                var svid = packet.Svid;

                // Stays null when no entry exists, and also when the stored entry is null.
                GpsUBlox.PacketAidAlm target = null;
                if (Pkts.ContainsKey(svid))
                {
                    target = Pkts[svid];
                }

                // Did we get a new one of these.
                if (target != null)
                {
                    // We must have a good packet
                    if (packet.Week == 0)
                    {
                        // A week of 0 marks an empty almanac, which never replaces an existing
                        // entry.
                        return 0;
                    }

                    // Is the new one newer, or a good packet?
                    if (!newer && target.Week != 0)
                    {
                        // When the source is not newer, only an empty stored entry can be
                        // replaced.
                        return 0;
                    }
                    
                    // Is it the same packet?
                    if (target == packet)
                    {
                        return 0;
                    }

                    Pkts[svid] = packet;
                    log.Debug("Alm.takePacket: Improved Alm: " + svid);
                }
                else
                {
                    // A new satellite id is added even with week 0, so empty entries can be stored
                    // and later filled.
                    Pkts.Add(svid, packet);
                    log.Debug("Alm.takePacket: Added Alm: " + svid);
                }

                return 1;
            }

            internal void write(BinaryWriter file)
            {
                foreach (var alm in Pkts.Values)
                {
                    var arr = alm.byteCommand();
                    file.Write(arr.ToArray(), 0, arr.Count);
                }
            }

            /// <summary>
            /// Returns how many of the other set's almanacs were added or improved.
            /// </summary>
            internal uint merge(Alm other, bool newer)
            {
                uint rc = 0;
                foreach (GpsUBlox.PacketAidAlm alm in other.Pkts.Values)
                {
                    rc += takePacket(alm, newer);
                }

                return rc;
            }

            internal void send(GpsUBlox gpsUBlox)
            {
                foreach (var alm in Pkts.Values)
                {
                    alm.send(gpsUBlox);
                }
            }

            internal void clear()
            {
                Pkts.Clear();
            }
        }

        /// <summary>
        /// Same rules as Alm, keyed by satellite id, with How == 0 marking an empty ephemeris.
        /// </summary>
        internal class Eph
        {
            private readonly Dictionary<uint, GpsUBlox.PacketAidEph> _pkts = new Dictionary<uint, GpsUBlox.PacketAidEph>(32);

            internal uint takePacket(GpsUBlox.PacketAidEph packet, bool newer)
            {
                if (packet == null)
                {
                    return 0;
                }

                var svid = packet.Svid;

                GpsUBlox.PacketAidEph target = null;
                if (_pkts.ContainsKey(svid))
                {
                    target = _pkts[svid];
                }

                // Did we get a new one of these.
                if (target != null)
                {
                    // We must have a good packet
                    if (packet.How == 0)
                    {
                        // A zero How never replaces an existing entry.
                        return 0;
                    }

                    // Is the new one newer, or a good packet?
                    if (!newer && target.How != 0)
                    {
                        // When the source is not newer, only an empty stored entry can be
                        // replaced.
                        return 0;
                    }

                    // Is it the same packet?
                    if (target == packet)
                    {
                        return 0;
                    }

                    _pkts[svid] = packet;
                    log.Debug("Eph.takePacket: Improved Eph: " + svid);
                }
                else
                {
                    // A new satellite id is added even with How 0.
                    _pkts.Add(svid, packet);
                    log.Debug("Eph.takePacket: Added Eph: " + svid);
                }

                return 1;
            }

            internal void write(BinaryWriter file)
            {
                foreach (var eph in _pkts.Values)
                {
                    var arr = eph.byteCommand();
                    file.Write(arr.ToArray(), 0, arr.Count);
                }
            }

            internal uint merge(Eph other, bool newer)
            {
                uint rc = 0;
                foreach (var eph in other._pkts.Values)
                {
                    rc += takePacket(eph, newer);
                }

                return rc;
            }

            internal void send(GpsUBlox gpsUBlox)
            {
                foreach (var eph in _pkts.Values)
                {
                    eph.send(gpsUBlox);
                }
            }

            internal void clear()
            {
                _pkts.Clear();
            }
        }

        /// <summary>
        /// One complete aiding data set, as read from the receiver, a file or a merge.
        /// </summary>
        internal class Data
        {
            internal Ini IniData;
            internal Hui HuiData;
            internal Alm AlmData;
            internal Eph EphData;

            /// <summary>
            /// Starts at DateTime.MinValue, so any set loaded from a file counts as newer than an
            /// empty one.
            /// </summary>
            internal DateTime TimeStamp;
            /// <summary>
            /// Updated on every packet received; requestData watches it to see when the receiver
            /// has stopped sending.
            /// </summary>
            internal DateTime LastPacket = DateTime.Now;

            internal Data()
            {
                IniData = new Ini();
                HuiData = new Hui();
                AlmData = new Alm();
                EphData = new Eph();
            }

            /// <summary>
            /// Hands the packet to the holder for its type; other packet types are ignored and
            /// return 0, but still update LastPacket.
            /// </summary>
            internal uint takePacket(GpsUBlox.Packet packet, bool newer)
            {
                LastPacket = DateTime.Now;

                if (packet is GpsUBlox.PacketAidIni)
                {
                    return IniData.takePacket((GpsUBlox.PacketAidIni)packet, newer);
                }
                if (packet is GpsUBlox.PacketAidHui)
                {
                    return HuiData.takePacket((GpsUBlox.PacketAidHui)packet, newer);
                }
                if (packet is GpsUBlox.PacketAidAlm)
                {
                    return AlmData.takePacket((GpsUBlox.PacketAidAlm)packet, newer);
                }
                if (packet is GpsUBlox.PacketAidEph)
                {
                    return EphData.takePacket((GpsUBlox.PacketAidEph)packet, newer);
                }

                return 0;
            }

            /// <summary>
            /// The whole other set counts as newer only when its TimeStamp is later. Returns the
            /// number of entries added or improved. An INI taken from the other set brings its
            /// TimeStamp along, as send advances the INI's time from it.
            /// </summary>
            internal uint merge(Data other)
            {
                uint rc = 0;

                // Example: when Rcvr was read now and _disk came from an older file,
                // Rcvr.merge(_disk) passes newer = false, so only gaps are filled.
                bool newer = other.TimeStamp > TimeStamp;
                uint ini = IniData.merge(other.IniData.Pkt, newer);
                rc += ini;
                rc += HuiData.merge(other.HuiData.Pkt, newer);
                rc += AlmData.merge(other.AlmData, newer);
                rc += EphData.merge(other.EphData, newer);

                // Taking an INI carries over its TimeStamp, because send advances the INI's time
                // by how long ago that TimeStamp was.
                if (newer || ini > 0)
                {
                    TimeStamp = other.TimeStamp;
                }

                return rc;
            }

            /// <summary>
            /// Loads a file written by writeFile; a missing file leaves the set unchanged.
            /// </summary>
            internal void readFile(string path)
            {
                log.Debug("Opening: " + path + " for read.");

                if (File.Exists(path))
                {
                    bool isOpen = false;
                    FileStream fs = null;
                    // Retries every second until the file opens, so a file that stays locked
                    // blocks the calling thread.
                    while (!isOpen)
                    {
                        try
                        {
                            fs = File.Open(path, FileMode.Open, FileAccess.Read);
                            isOpen = true;
                        }
                        catch (Exception)
                        {
                            log.Debug("Can not open: " + path + " for read.");
                            Thread.Sleep(1000);
                        }
                    }
                    // Only the first 10240 bytes, from a single Read call, are used.
                    var inData = new byte[10240];
                    int numRead = fs.Read(inData, 0, 10240);
                    fs.Close();

                    // The two-byte header writeFile puts first; an empty file leaves zeros here
                    // and counts as an old file.
                    if (inData[0] == 0x4B && inData[1] == 0x9E)
                    {
                        processNewFile(inData, numRead);
                    }
                    else
                    {
                        log.Warn("Old aiding file found, will not be used.");
                    }
                }
            }

            /// <summary>
            /// Layout: 2-byte header, 1 version byte, 1 time-length byte, the time, then the
            /// packets in the order writeFile wrote them.
            /// </summary>
            private void processNewFile(byte[] inData, int numRead)
            {
                int i = 2;
                // Skips the version byte without checking it.
                ++i; 
                // Length of the time field; the seconds and nanoseconds are always read as two
                // 4-byte values, and this length only sets where the packets start.
                int ntow = inData[i++];
                var bc = new ELVINIX.Common.BitConverter(true);
                double t = bc.ToInt32(inData, i);
                t += bc.ToInt32(inData, i + 4) / 1e9;

                // Seconds since 1970-01-01 plus nanoseconds; e.g. t = 100.5 gives 1970-01-01
                // 00:01:40.5.
                TimeStamp = new DateTime(1970, 1, 1);
                TimeStamp = TimeStamp.AddSeconds(t);

                i += ntow;
                while (i < numRead)
                {
                    GpsUBlox.Packet p = null;
                    // Skips the three bytes before each packet's message id; the packet parsers
                    // take i by reference and move it on.
                    i += 3;
                    switch (inData[i])
                    {
                        case (byte)GpsUBlox.AidMessageIds.INI:
                            p = GpsUBlox.PacketAidIni.takePacket(inData, ref i);
                            break;
                        case (byte)GpsUBlox.AidMessageIds.HUI:
                            p = GpsUBlox.PacketAidHui.takePacket(inData, ref i);
                            break;
                        case (byte)GpsUBlox.AidMessageIds.ALM:
                            p = GpsUBlox.PacketAidAlm.takePacket(inData, ref i);
                            break;
                        case (byte)GpsUBlox.AidMessageIds.EPH:
                            p = GpsUBlox.PacketAidEph.takePacket(inData, ref i);
                            break;
                    }
                    // File packets are taken as newer, so later packets of the same kind overwrite
                    // earlier ones.
                    if (p != null)
                    {
                        takePacket(p, true);
                    }
                }
            }

            /// <summary>
            /// Rewrites the whole file from this set in the layout processNewFile reads.
            /// </summary>
            internal void writeFile(string path)
            {
                log.Debug("Opening: " + path + " for write.");

                bool isOpen = false;
                FileStream fs = null;
                while (!isOpen)
                {
                    try
                    {
                        // FileMode.Create truncates an existing file; a locked file is retried
                        // every second without limit.
                        fs = File.Open(path, FileMode.Create, FileAccess.Write);
                        isOpen = true;
                    }
                    catch (Exception)
                    {
                        log.Debug("Assist file busy.  Waiting.");
                        Thread.Sleep(1000);
                    }
                }

                log.Debug("Aiding file open for write.");
                var bw = new BinaryWriter(fs);

                // Write the header.
                var header = new byte[] { 0x4B, 0x9E };
                bw.Write(header, 0, 2);

                // Write the version.
                var ver = new byte[] { 0x01 };
                bw.Write(ver, 0, 1);

                // Write the lenght of the time
                var ntow = new byte[] { 0x08 };
                bw.Write(ntow, 0, 1);

                // Write the time.
                var dt = new DateTime(1970, 1, 1);
                // Time is stored as whole seconds and nanoseconds since 1970-01-01.
                var ts = TimeStamp - dt;
                var sec = (Int32)ts.TotalSeconds;
                // Example: 100.25 s past the epoch gives sec 100 and nsec 250000000.
                var nsec = (Int32)Math.Truncate((ts.TotalSeconds - sec) * (1e9));
                var bc = new ELVINIX.Common.BitConverter(true);
                bw.Write(bc.GetBytes(sec), 0, 4);
                bw.Write(bc.GetBytes(nsec), 0, 4);

                // Sections are written as INI, HUI, almanacs, ephemerides; empty holders write
                // nothing.
                IniData.write(bw);
                HuiData.write(bw);
                AlmData.write(bw);
                EphData.write(bw);

                // Closing the BinaryWriter also closes the file stream.
                bw.Close();
            }

            internal void send(GpsUBlox gpsUBlox)
            {
                // INI goes first with the set's TimeStamp so its time is advanced to now before
                // the rest is sent.
                IniData.send(gpsUBlox, TimeStamp);
                EphData.send(gpsUBlox);
                HuiData.send(gpsUBlox);
                AlmData.send(gpsUBlox);
            }

            /// <summary>
            /// TimeStamp and LastPacket are kept; getData resets them through requestData.
            /// </summary>
            internal void clear()
            {
                IniData.clear();
                EphData.clear();
                HuiData.clear();
                AlmData.clear();
            }
        }
    }
}
