/*
 * Runs the BLE links of one serial dongle on a background thread; public methods only enqueue
 * commands or read shared fields under a lock. The worker thread opens the dongle and reattaches
 * after errors. Each pass it sleeps 20 ms, takes at most one queued command, drains the dongle's
 * pending events and then steps each listed device through its connection state machine. A
 * connection goes from NEED_CONNECT through CONNECTING, service discovery, attribute discovery and
 * data enabling to LISTENING_MEASUREMENTS or ADV_MODE, and each step is started by the completion
 * event of the one before. Scan reports are parsed here to forward unlisted devices to the scan
 * handler and to feed advertised data to listed devices. A failed device returns to NEED_CONNECT
 * after its fail timeout, unless it is waiting for an advertisement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Responses.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.GAP;
using CYVATRA.DeviceUI.LE.Comm;
using System.Diagnostics;

namespace CYVATRA.LE
{
	/// <summary>
	/// Class handles multiple BLE connections on the background.
	/// </summary>
	class LEComm : IDisposable
	{
        /*
		 * Max connections supported.
		 */
		public const int MAX_CONNECTIONS = 8;
		/*
		 * How often require for data
		 */
		const int DATA_REQUEST_INTERVAL = 500;
        /*
         * Advertisement record types handled by name.
         */
        private const int MFG_NAME_ID = 9;
        /// <summary>
        /// Records of this type are kept as manufacturer data; process_scan_record interprets only
        /// lengths 6 and 25, each with its own fixed four-byte prefix.
        /// </summary>
        private const int MFG_DATA = 255;

		/*
		 * This class uses this delegate to forward scan results
		 * received.
		 */
		public delegate void LECommScanHandler(byte[] addr, byte addrType, string name, int rssi, bool attached, ParseResult res = null);
        public delegate void LECommDataHandler(uint family, uint type, bool btn, bool inch, double value);
		/*
		 * Working thread.
		 */
		private System.Threading.Thread _workerThread;
		/*
		 * Flags for thread communication.
		 */
		private bool _isRunning = true;
		/*
		 * Incoming StartReading/StopReading requests are put on
		 * the queue.
		 */
		private Queue<LECommand> _queue;
        /*
		 * List of devices that are attached.
		 */
		public List<LEDevice> _connectedDevices = new List<LEDevice>();
        /*
		 * Connected dongle port
		 */
		private string _port;
        /*
		 * Handler for scan results
		 */
		private event LECommScanHandler LECommScanResult;
        /// <summary>
        /// Created inside ThreadRun on the worker thread, so it stays null until that thread has
        /// started; all dongle calls in this class go through it.
        /// </summary>
        private MyComm _comm = null;
        private bool _isUart;
        /// <summary>
        /// When true, attribute discovery ends with a write that enables notifications; when false,
        /// devices in LISTENING_MEASUREMENTS are polled with ReadAttribute every 400 to 699 ms.
        /// </summary>
        private bool g_use_notifications;
        private bool g_startScanning;
        /// <summary>
        /// Adds a random offset of -100 to 199 ms to each poll interval, which spreads out the
        /// polls of different devices.
        /// </summary>
        private System.Random rnd;

        /// <summary>
        /// The constructor overwrites these defaults from LEParams, and ChangeBleParams overwrites
        /// them later. The connection values go to each StartReading; the scan values reach the
        /// dongle only through ChangeBleParams.
        /// </summary>
        private ushort scan_interval = 75;
        private ushort scan_window = 50;
        /// <summary>
        /// Read on the worker thread in process_scan_record. When true, an unlisted device is
        /// reported only if it is named SYLEDOR or carries the 25-byte manufacturer record.
        /// </summary>
        private bool nameFilterOn = true;
        private ushort conn_interval_min = 60;
        private ushort conn_interval_max = 3200;
        private ushort timeout = 100;
        private ushort latency;

        public LEComm(bool notif, string portName, LECommScanHandler scanHandler, bool _startScanning, CYVATRA.DeviceUI.LE.LEParams par, bool isUart, bool filterNames)
		{
			// An empty port name is rejected before any state is set up; a null portName fails at
			// Equals instead.
			if (portName.Equals(""))
			{
				throw new Exception();
			}
            rnd = new Random();
			_queue = new Queue<LECommand>();
			_port = portName;
            _isUart = isUart;
            // par is copied without validation here; only LECommSetBleParams runs
            // LEParams.validate.
            scan_interval = par.scan_interval;
            scan_window = par.scan_window;
            conn_interval_min = par.conn_interval_min;
            conn_interval_max = par.conn_interval_max;
            timeout = par.timeout;
            latency = par.latency;
            nameFilterOn = filterNames;
			// process_scan_record invokes the handler on the worker thread, outside _lock, so
			// handler code runs off the UI thread.
			LECommScanResult += scanHandler;
			this.g_use_notifications = notif;
			this.g_startScanning = _startScanning;
            // start worker thread
			_workerThread = new Thread(new ThreadStart(ThreadRun));
			// From here on the dongle and the device list are owned by the worker thread. Public
			// methods only enqueue commands or read fields under _lock.
			_workerThread.Start();
		}
        /*
		 * Dispose stops the worker thread.
		 */
		public void Dispose()
		{
			// The worker loop checks this flag at the top of each pass. After the loop it calls
			// StopReading with device removal and disposes the dongle.
			_isRunning = false;
    		// If the thread has not finished within 2000 ms it is aborted, and the cleanup after
    		// the loop in ThreadRun may not run.
    		if (false == _workerThread.Join(2000))
			{
				_workerThread.Abort();
			}
            _comm.Dispose();
            DebugWriteLine("LEControl disposed");
		}

        private void DebugWriteLine(string str)
        {
        }

        /*
		 * External control. Tell if the dongle is attached
		 */
		public bool LEComm_IsAttached()
		{
			bool currState = false;
			lock (_lock)
			{
				// g_is_attached becomes true only after a successful Attach in ThreadRun, and
				// false after a port reopen or a dongle error.
				currState = g_is_attached;
			}
			return currState;
		}

        /*
		 * External control. Tell what is the desired state of the scan
		 */
		public bool LEComm_IsScanning()
		{
			return true;
		}

        /// <summary>
        /// Returns the advertise flag from the device's latest scheduled reading, or false when the
        /// address is not listed. A StartReading request still in the queue is not visible yet.
        /// </summary>
        public bool LEComm_DeviceAdv(string mac)
        {
            bool attached = false;
		    lock (_lock)
		    {
                LEDevice device = _connectedDevices.Find(LEDevice.ByAddrStr(mac));
			    if (device != null)
			    {
				    attached = device.isAdvertise;
			    }
		    }
            return attached;
        }

        /// <summary>
        /// Counts listed devices in any state other than STANDBY and INACTIVE, so failed,
        /// incompatible and advertising devices are included.
        /// </summary>
        public uint LEComm_attachedDevices()
        {
            uint count = 0;
		    lock (_lock)
		    {
                foreach (LEDevice d in _connectedDevices)
                {
                    if (d.connectionState != LEDevice.STATE_STANDBY && d.connectionState != LEDevice.STATE_INACTIVE)
                    {
                        count++;
                    }
                }
		    }
            return count;
        }

        public bool LECommSetBleParams(CYVATRA.DeviceUI.LE.LEParams par)
        {
            // Rejected parameters never reach the queue; a non-zero validate result returns false.
            if (CYVATRA.DeviceUI.LE.LEParams.validate(par) != 0)
            {
                return false;
            }
            LECommand cmd = new LECommand();
            cmd.cmdCode = LECommand.CMD_BLE_PARAMS;
            // The worker unboxes arg0 to arg5 as ushort before calling ChangeBleParams. Each value
            // must therefore be a boxed ushort, or the cast throws InvalidCastException on the
            // worker thread.
            cmd.arg0 = par.scan_interval;
            cmd.arg1 = par.scan_window;
            cmd.arg2 = par.conn_interval_min;
            cmd.arg3 = par.conn_interval_max;
            cmd.arg4 = par.timeout;
            cmd.arg5 = par.latency;
            // Commands are guarded by the queue's SyncRoot, a lock separate from _lock, so
            // enqueuing does not wait for device processing.
            lock (((System.Collections.ICollection)_queue).SyncRoot)
            {
                _queue.Enqueue(cmd);
            }
            // true only means the command was queued; the worker discards the ScanParams result.
            return true;
        }
        public bool LECommSetFilterMode(bool isOn)
        {
            LECommand cmd = new LECommand();
            cmd.cmdCode = LECommand.CMD_FILTER_MODE;
            // Takes effect when the worker dequeues it. Commands are handled before events in each
            // pass, so scan reports drained in that same pass are already filtered with the new
            // mode.
            cmd.arg0 = isOn;
            lock (((System.Collections.ICollection)_queue).SyncRoot)
            {
                _queue.Enqueue(cmd);
            }
            return true;
        }

		public ushort LEComm_DeviceState(string mac)
		{
		    ushort state;
			lock (_lock)
			{
				LEDevice device = _connectedDevices.Find(LEDevice.ByAddrStr(mac));
				if (device == null)
				{
					// An unknown address reports STATE_STANDBY, the same as a listed device that is
					// idle.
					state = LEDevice.STATE_STANDBY;
				}
				else
				{
					state = device.connectionState;
				}
			}
            return state;
		}
        /// <summary>
        /// Sees only requests the worker has already handled: an address queued by
        /// LEComm_StartReading reads as absent until its CMD_CONNECT_DEV is dequeued.
        /// </summary>
        public bool LEComm_IsAdded(string mac)
        {
            bool retVal = false;
            lock (_lock)
            {
                if (_connectedDevices.Find(LEDevice.ByAddrStr(mac)) != null)
                {
                    retVal = true;
                }
            }
            return retVal;
        }
        /*
		 * Start scanning.
		 */
		public void LEComm_ScanStart()
		{
			// Commands are dequeued only while the dongle is attached; until then this request
			// waits in the queue.
			LECommand cmd = new LECommand();
			cmd.cmdCode = LECommand.CMD_SCAN_START;
			lock (((System.Collections.ICollection)_queue).SyncRoot)
			{
				_queue.Enqueue(cmd);
			}
		}

		/*
		 * Stop scanning.
		 */
		public void LEComm_ScanFinish()
		{
			// The stop lasts only until the worker restarts scanning, which it does on a pass with
			// no connection activity once 5000 ms have passed since the last start.
			LECommand cmd = new LECommand();
			cmd.cmdCode = LECommand.CMD_SCAN_STOP;
			lock (((System.Collections.ICollection)_queue).SyncRoot)
			{
				_queue.Enqueue(cmd);
			}
		}

		/*
		 * Start reading from a device.
		 */
		public void LEComm_StartReading(string mac, int addrType, LEInterface.LEInterfaceDataHandler cb, bool isAdvertise)
		{
			LECommand cmd = new LECommand();
			cmd.cmdCode = LECommand.CMD_CONNECT_DEV;
			// Boxed in the order ThreadRun unpacks for ScheduleReading: arg0 address string, arg1
			// handler, arg2 advertise flag, arg3 address type as int.
			cmd.arg0 = mac;
			cmd.arg1 = cb;
			cmd.arg2 = isAdvertise;
            cmd.arg3 = addrType;
			lock (((System.Collections.ICollection)_queue).SyncRoot)
			{
				_queue.Enqueue(cmd);
			}
		}

		/*
		 * Stop reading from a device.
		 */
		public void LEComm_StopReading(string mac)
		{
			LECommand cmd = new LECommand();
			cmd.cmdCode = LECommand.CMD_DISCONNECT_DEV;
			// When dequeued, DisconnectDevice removes the device from the list, but closes its
			// link only if it is connecting or listening.
			cmd.arg0 = mac;
			lock (((System.Collections.ICollection)_queue).SyncRoot)
			{
				_queue.Enqueue(cmd);
			}
		}

		/*
		 * Checks if there is empty slot for new device.
		 */
		public bool LEComm_HasSlot()
		{
		    bool hasSlot = false;
			lock (_lock)
			{
			    // The flag is a snapshot taken at the start of each worker pass as count <
			    // MAX_CONNECTIONS, so with 7 listed devices it reads true. ScheduleReading adds
			    // devices without consulting it.
			    hasSlot = g_has_empty_slot;
			}
            return hasSlot;
		}


		/*
		 * Process incoming scans, make a choice of scan events to pass, forward them
		 * to client app's handler.
		 */
        private void process_scan_record(ScanResponseEventArgs e)
        {
            // The payload is read as a run of records. Each record is a length byte that counts
            // the type byte plus the data, then the type byte, then the data.
            List<byte[]> uuids = new List<byte[]>();
            byte[] data_record = new byte[0];
            string name = "";
            int rec_length = 0;
            int rec_type = 0;
            byte[] mfg_data = new byte[0];
            int i;
            // Each step skips the length byte, the type byte and the data. For 02 01 06 the first
            // record has rec_length 1, its type at index 1 and its data at index 2, and the next
            // record starts at index 3.
            for (i = 0; i < e.data.Length; i += (rec_length + 2))
            {
                rec_length = e.data[i] - 1;
                // A zero length byte gives -1 here and ends parsing, so zero padding after the
                // last record stops the loop.
                if (rec_length < 0)
                {
                    break;
                }
                data_record = new byte[rec_length];
                rec_type = i + 1;
                // A record that claims more bytes than remain ends parsing; records already read
                // are kept.
                if ((i + rec_length + 2) > e.data.Length)
                {
                    break;
                }
                int j;
                for (j = 0; j < rec_length; j++)
                {
                    data_record[j] = e.data[rec_type + 1 + j];
                }
                switch (e.data[rec_type])
                {
                    // Type 0x08 is skipped, the same as the default case.
                    case 0x08:
                        break;

                    case MFG_NAME_ID:
                        for (int j2 = 0; j2 < rec_length; j2++)
                        {
                            // Each byte becomes one char, so multi-byte UTF-8 names come through
                            // as separate characters, and a second name record is appended to the
                            // first.
                            name += ((char)data_record[j2]).ToString();
                        }
                        break;

                    // Only the first UUID of each list record is kept, with its byte order
                    // reversed; a record shorter than the UUID size yields a shorter array.
                    case 0x02:
                    case 0x03:
                        // partial or complete list of 16-bit UUIDs
                        uuids.Add(data_record.Take(2).Reverse().ToArray());
                        break;

                    case 0x04:
                    case 0x05:
                        // partial or complete list of 32-bit UUIDs
                        uuids.Add(data_record.Take(4).Reverse().ToArray());
                        break;

                    case 0x06:
                    case 0x07:
                        // partial or complete list of 128-bit UUIDs
                        uuids.Add(data_record.Take(16).Reverse().ToArray());
                        break;

                    case MFG_DATA:
                        // A later manufacturer record replaces an earlier one.
                        mfg_data = data_record;
                        break;

                    default:
                        break;
                }
            }
            uint type = 0; uint subject = 0;
            bool isSyledor = name.Equals("SYLEDOR");
            bool isAdv = false;
            bool _isMain = false;
            byte[] advdata = new byte[0];

            // A 6-byte record with the first prefix carries a device type in byte 4 and a subject
            // in byte 5. They are reported to the scan handler only for unlisted devices.
            if (mfg_data.Length == 6)
            {
                if (mfg_data[0] == 0x52 && mfg_data[1] == 0x43 && mfg_data[2] == 0x49 && mfg_data[3] == 0x4D)
                {
                    type = mfg_data[4];
                    subject = mfg_data[5];
                    _isMain = true;
                }
            }
            // A 25-byte record with the second prefix marks an advertising-data packet. The 21
            // bytes after the prefix are copied to advdata for processDataAdv, and the device
            // passes the name filter even without the SYLEDOR name.
            if (mfg_data.Length == 25)
            {
                if (mfg_data[0] == 0x4d && mfg_data[1] == 0x49 && mfg_data[2] == 0x43 && mfg_data[3] == 0x52)
                {
                    isSyledor = true;
                    isAdv = true;
                    advdata = new byte[mfg_data.Length - 4];
                    int cx = 4;
                    int cy = 0;
                    for (; cx < mfg_data.Length; cx++)
                    {
                        advdata[cy++] = mfg_data[cx];
                    }
                }
            }
            if (_isMain)
            {
                DebugWriteLine("Syledor device["+type+":"+subject+"] detected");
            }

            ParseResult parse_res = null;
            bool attached = false;
            lock (_lock)
            {
                // Listed devices are matched by raw address and address type. Scan handler calls
                // for unlisted devices happen only after this lock is released.
                LEDevice device = _connectedDevices.Find(LEDevice.ByAddr(e.sender, e.address_type));
                if (device != null)
                {
                    attached = true;
                    // A plain advertisement clears waitingAdv, which CONNECTION_FAIL handling
                    // checks before retrying. A device in ADV_MODE with isAdvertise set goes
                    // through connectionFailed(false).
                    if (!isAdv)
                    {
                        device.waitingAdv = false;
                        if (device.isAdvertise && device.connectionState == LEDevice.STATE_ADV_MODE)
                        {
                            device.connectionFailed(false);
                            DebugWriteLine("[" + device.Mac + "] Will transition to advertise");
                        }
                    }
                    else
                    {
                        // Advertised data is parsed only for devices scheduled with isAdvertise. A
                        // parse result moves the device to ADV_MODE and is delivered through
                        // NotifyData while _lock is held; a null result goes through
                        // connectionFailed(false).
                        if (device.isAdvertise)
                        {
                            parse_res = device.processDataAdv(advdata, advdata.Length);
                            if (parse_res != null)
                            {
                                device.setState(LEDevice.STATE_ADV_MODE);
                                device.NotifyData(parse_res);
                            }
                            else
                            {
                                device.connectionFailed(false);
                                DebugWriteLine("[" + device.Mac + "] ???");
                            }
                        }
                    }
                }
            }
            if (!attached)
            {
                // The scan handler is called only for unlisted devices, so the filter applies only
                // to them.
                if (nameFilterOn && !isSyledor)
                {
                    return;
                }
                DebugWriteLine("[" + LEDevice.macToStr(e.sender) + "] got advertisement rssi " + e.rssi);
                // A 6-byte type record yields a ParseResult holding only type and subject. Every
                // other unlisted report passes parse_res, which is still null because it is set
                // only for listed devices.
                if (_isMain && !isAdv)
                {
                    ParseResult res = new ParseResult(type, subject, false, false, 0);
                    LECommScanResult(e.sender, e.address_type, name, e.rssi, attached, res);
                    return;
                }
                LECommScanResult(e.sender, e.address_type, name, e.rssi, attached, parse_res);
            }
        }

        /*
		 * Handle incoming connection disconnect events. Set the corresponding device status to idle.
		 */
        private void process_conn_disconnect(DisconnectedEventArgs e)
        {
            lock (_lock)
            {
                LEDevice device = _connectedDevices.Find(LEDevice.ByConn(e.connection));
                if (device != null)
                {
                    // Only devices in an active connection step are failed. STANDBY, ADV_MODE and
                    // INACTIVE devices keep their state, so an advertise-mode device stays in
                    // ADV_MODE after a disconnect.
                    if (device.connectionState != LEDevice.STATE_STANDBY && device.connectionState != LEDevice.STATE_ADV_MODE && device.connectionState != LEDevice.STATE_INACTIVE)
                    {
                        device.connectionFailed(false);
                    }
                    if (device.connectionState != LEDevice.STATE_STANDBY)
                    {
                        // Clearing the handle keeps later CONNECTION_FAIL handling from sending a
                        // disconnect for a link that is already gone.
                        device.connectionHdl = LEDevice.HANDLE_INVALID;
                        DebugWriteLine("[" + device.Mac + "] Connection disconnect");
                    }
                }
                else
                {
                    DebugWriteLine("Unhandled disconnect event [" + e.connection + "]");
                }
            }
        }

        /*
		 * See if we have some work to do to each of the devices.
		 */
        private bool process_device_state(LEDevice device, bool conn_in_progress)
        {
            // ThreadRun ORs the result into the flag it passes to later devices. Once a start
            // succeeds or a CONNECTING device is seen, later NEED_CONNECT devices in that pass
            // wait.
            bool result = false;
            switch (device.connectionState)
            {
                case LEDevice.STATE_NEED_CONNECT:
                    if (!conn_in_progress)
                    {
                        byte state = LEDevice.HANDLE_INVALID;
                        // Scanning is stopped before each connection attempt. ThreadRun restarts
                        // it on a pass with no connection activity, at most every 5000 ms.
                        _comm.ScanStop();
                        // On success the dongle returns the new connection handle through state,
                        // and connectionStarted receives it.
                        if (_comm.StartReading(device.addr, device.type, conn_interval_min, conn_interval_max, timeout, latency, ref state))
                        {
                            device.connectionStarted(state);
                            result = true;
                        }
                        else if (device.connectionState != LEDevice.STATE_ADV_MODE)
                        {
                            device.connectionFailed(true);
                            DebugWriteLine("[" + device.Mac + "] Connection failed to start");
                        }
                    }
                    else
                    {
                        result = false;
                    }
                    break;
                case LEDevice.STATE_CONNECTING:
                    // Until isConnTimeout fires, a CONNECTING device returns true and keeps later
                    // NEED_CONNECT devices waiting.
                    if (device.isConnTimeout())
                    {
                        device.connectionFailed(true);
                        DebugWriteLine("[" + device.Mac + "] Connection timeout");
                    }
                    else
                    {
                        result = true;
                    }
                    break;
                case LEDevice.STATE_FINDING_SERVICES:
                case LEDevice.STATE_FINDING_ATTRIBUTES:
                case LEDevice.STATE_ENABLE_DATA:
                    // These steps advance only from dongle events in process_procedure_completed,
                    // so there is nothing to do here on a timer.
                    result = false;
                    break;

                case LEDevice.STATE_LISTENING_MEASUREMENTS:
                    if (device.bootToAdvertise)
                    {
                        DebugWriteLine("[" + device.Mac + "] Transition to advertise");
                        device.bootToAdvertise = false;
                        device.setState(LEDevice.STATE_ADV_MODE);
                        _comm.WriteAttribute((byte)device.connectionHdl, device.att_handle_settings, new byte[] { 2 });
                    }
                    else
                    {
                        // Without notifications the measurement is polled. The threshold is 500 ms
                        // plus Next(-100, 200), so a read goes out between 400 and 699 ms after
                        // the previous request.
                        if ((!g_use_notifications) && ((Utils.getTimestamp() - device.lastDataRequest) > (DATA_REQUEST_INTERVAL + rnd.Next(-100, 200))))
                        {
                            device.lastDataRequest = Utils.getTimestamp();
                            DebugWriteLine("[" + device.Mac + "] Requesting data");
                            if (false == _comm.ReadAttribute((byte)device.connectionHdl, device.att_handle_measurement))
                            {
                                DebugWriteLine("[" + device.Mac + "] Request data failed");
                                device.connectionFailed(false);
                            }
                        }
                    }
                    break;

                case LEDevice.STATE_CONNECTION_FAIL:
                    // A held handle is closed once and then cleared, so later passes in this state
                    // skip the disconnect.
                    if (device.connectionHdl != LEDevice.HANDLE_INVALID)
                    {
                        _comm.ConnectionDisconnect((byte)device.connectionHdl);
                        _comm.ScanStop();
                        device.connectionHdl = LEDevice.HANDLE_INVALID;
                    }
                    // A retry waits until isFailTimeout passes and no advertisement is awaited;
                    // the device then returns to NEED_CONNECT for a new attempt.
                    if ((false == device.waitingAdv) && device.isFailTimeout())
                    {
                        device.setState(LEDevice.STATE_NEED_CONNECT);
                    }
                    break;

                case LEDevice.STATE_INCOMPATIBLE:
                    // Incompatible devices are disconnected and stay in this state; nothing in the
                    // state machine moves them back to NEED_CONNECT.
                    if (device.connectionHdl != LEDevice.HANDLE_INVALID)
                    {
                        _comm.ConnectionDisconnect((byte)device.connectionHdl);
                        device.connectionHdl = LEDevice.HANDLE_INVALID;
                    }
                    break;

                default:
                    result = false;
                    break;
            }
            return result;
        }
        
        /*
		 * Connection status change event.
		 */
		private void process_conn_status(StatusEventArgs evt)
		{
			lock (_lock)
			{
				LEDevice device = _connectedDevices.Find(LEDevice.ByAddr(evt.address, evt.address_type));
				if (device != null)
				{
					// Only a status with CONNFLAG_STARTED set starts discovery, and the event's
					// connection handle replaces the one stored when the connection started.
					if ((evt.flags & LEDevice.CONNFLAG_STARTED) == LEDevice.CONNFLAG_STARTED)
					{
						device.connectionHdl = evt.connection;
						// Each group found arrives through process_group_found. The end of the
						// search arrives through process_procedure_completed while the device is
						// in FINDING_SERVICES.
						device.setState(LEDevice.STATE_FINDING_SERVICES);
						// start service discovery
						if (!_comm.DiscoverServices((byte)device.connectionHdl, new byte[] { 0x00, 0x28 }))
						{
							device.connectionFailed(false);
							DebugWriteLine("[" + device.Mac + "] Service discovery failed");
						}
					}
					else
					{
						DebugWriteLine("Got flags["+evt.flags+"]");
					}
                }
            }
		}

        /*
		 * Processing services. Find 'data service' if there is one.
		 */
        private void process_group_found(GroupFoundEventArgs evt)
        {
            lock (_lock)
            {
                LEDevice device = _connectedDevices.Find(LEDevice.ByConn(evt.connection));
                if (device != null)
                {
                    // processService sees each group's UUID and range. Attribute discovery later
                    // reads its range from att_handlesearch_start and att_handlesearch_end.
                    if (device.processService(evt.uuid, evt.start, evt.end))
                    {
                        DebugWriteLine(string.Format("Found attr group: start={0}, end={1}", evt.start, evt.end) + System.Environment.NewLine);
                    }
                }
            }
        }

        /*
		 * Processing 'find information' events. Resolve measurement data and CCC handles.      
		 */
        private void process_info_found(FindInformationFoundEventArgs evt)
        {
            lock (_lock)
            {
                LEDevice device = _connectedDevices.Find(LEDevice.ByConn(evt.connection));
                if (device != null)
                {
                    // After processAttribute has seen each UUID, the measurement, CCC and settings
                    // handles used for reads, writes and value matching are read from the device.
                    if (device.processAttribute(evt.uuid, evt.chrhandle))
                    {
                        DebugWriteLine(string.Format("Using attribute w/UUID: handle={0}", evt.chrhandle) + System.Environment.NewLine);
                    }
                }
            }
        }

        /*
		 * Procedure (GATT command execution) complete. We send GATT commands and check the result from this
		 * event. That way no commands are sent to device before the previous one completes.
		 */
        private void process_procedure_completed(ProcedureCompletedEventArgs evt)
        {
            lock (_lock)
            {
                LEDevice device = _connectedDevices.Find(LEDevice.ByConn(evt.connection));
                if (device == null)
                {
                    return;
                }
                DebugWriteLine("[" + device.Mac + "] ATT procedure completed");
                // Any non-zero result fails the device, whatever step it was in.
                if (evt.result != 0)
                {
                    device.connectionFailed(false);
                    DebugWriteLine("[" + device.Mac + "] ATT procedure failed");
                }
                else
                {
                    if (device.connectionState == LEDevice.STATE_FINDING_SERVICES)
                    {
                        // A zero end handle means no service range was recorded during discovery,
                        // and the device is marked INCOMPATIBLE instead of retried.
                        if (device.att_handlesearch_end > 0)
                        {
                            DebugWriteLine("[" + device.Mac + "] Starting attribute discover");
                            device.setState(LEDevice.STATE_FINDING_ATTRIBUTES);
                            // start attr discovery
                            if (!_comm.DiscoverAttributes((byte)device.connectionHdl, device.att_handlesearch_start, device.att_handlesearch_end))
                            {
                                device.connectionFailed(false);
                                DebugWriteLine("[" + device.Mac + "] Discover attrs failed");
                            }
                        }
                        else
                        {
                            DebugWriteLine("[" + device.Mac + "] Could not find 'Data' service" + System.Environment.NewLine);
                            device.setState(LEDevice.STATE_INCOMPATIBLE);
                        }
                    }
                    else if (device.connectionState == LEDevice.STATE_FINDING_ATTRIBUTES)
                    {
                        // The CCC handle must be found even when notifications are off or the
                        // device goes to advertise mode.
                        if (device.att_handle_measurement_ccc > 0)
                        {
                            // Advertise devices skip data enabling: they write 2 to the settings
                            // handle and stay in ADV_MODE, where process_scan_record takes their
                            // data from advertisements.
                            if (device.isAdvertise)
                            {
                                DebugWriteLine("[" + device.Mac + "] Transition to advertise");
                                device.bootToAdvertise = false;
                                device.setState(LEDevice.STATE_ADV_MODE);
                                _comm.WriteAttribute((byte)device.connectionHdl, device.att_handle_settings, new byte[] { 2 });
                            }
                            else if (g_use_notifications)
                            {
                                // enable data notifications
                                device.setState(LEDevice.STATE_ENABLE_DATA);
                                DebugWriteLine("[" + device.Mac + "] Enabling data notifications");
                                if (!_comm.WriteAttribute((byte)device.connectionHdl, device.att_handle_measurement_ccc, new byte[] { 0x1, 0x0 }))
                                {
                                    DebugWriteLine("[" + device.Mac + "] Enabling data notifications failed");
                                    device.connectionFailed(false);
                                }
                            }
                            else
                            {
                                DebugWriteLine("[" + device.Mac + "] Listening measurements");
                                device.setState(LEDevice.STATE_LISTENING_MEASUREMENTS);
                                // Polling devices go straight to listening; process_device_state
                                // then issues their reads.
                                return;
                            }
                        }
                        else
                        {
                            DebugWriteLine("[" + device.Mac + "] Could not find 'Data source' measurement attribute" + System.Environment.NewLine);
                            device.setState(LEDevice.STATE_INCOMPATIBLE);
                        }
                    }
                    else if (device.connectionState == LEDevice.STATE_ENABLE_DATA)
                    {
                        // Completion of the CCC write is the last step before listening.
                        DebugWriteLine("[" + device.Mac + "] Listening measurements");
                        device.setState(LEDevice.STATE_LISTENING_MEASUREMENTS);
                    }
                    else
                    {
                        DebugWriteLine("[" + device.Mac + "] Unhandled ATT complete in state " + (int)device.connectionState);
                    }
                }
            }
        }

        /*
		 * Measurement data arrived. We have notifications enabled on measurement data attribute, so whenever there is
		 * new data ready, parse it and report new value to client app.
		 */
        private void process_attr_value(AttributeValueEventArgs e)
        {
            lock (_lock)
            {
                LEDevice device = _connectedDevices.Find(LEDevice.ByConn(e.connection));
                if (device != null)
                {
                    // Only the measurement handle is parsed; values on other handles are ignored,
                    // and a null parse result is dropped without failing the device.
                    if (e.atthandle == device.att_handle_measurement)
                    {
                        ParseResult res = device.processData(e.value, e.value.Length);
                        if (res != null)
                        {
                            device.NotifyData(res);
                        }
                    }
                }
            }
        }
        /*
		 * Pass raw BLE events to state machine logic.
		 */
        int g_prev_count = 0;
        /// <summary>
        /// Dispatch compares exact runtime types, so an instance of a derived event class, or of
        /// any other type, falls through and is dropped.
        /// </summary>
        void process_ble_event(Object evt)
        {
            if (evt.GetType() == typeof(DisconnectedEventArgs))
            {
                process_conn_disconnect((DisconnectedEventArgs)evt);
            }
            else if (evt.GetType() == typeof(StatusEventArgs))
            {
                process_conn_status((StatusEventArgs)evt);
            }
            else if (evt.GetType() == typeof(GroupFoundEventArgs))
            {
                process_group_found((GroupFoundEventArgs)evt);
            }
            else if (evt.GetType() == typeof(FindInformationFoundEventArgs))
            {
                process_info_found((FindInformationFoundEventArgs)evt);
            }
            else if (evt.GetType() == typeof(ProcedureCompletedEventArgs))
            {
                process_procedure_completed((ProcedureCompletedEventArgs)evt);
            }
            else if (evt.GetType() == typeof(AttributeValueEventArgs))
            {
                process_attr_value((AttributeValueEventArgs)evt);
            }
            else if(evt.GetType() == typeof(ScanResponseEventArgs)) 
            {
                process_scan_record((ScanResponseEventArgs)evt);
            } 
        }

		/*
		 * Thread which monitors the state of all devices on the list, handles device time triggered operations,
		 * starts scanning, handles scan reports, parses measurements and notifies client app about new data.
		 */
        private void ThreadRun()
        {
            // The dongle object is created here, so it belongs to the worker thread from its first
            // use.
            _comm = new MyComm(_port, _isUart);
            // Both timestamps start at DateTime.MinValue, so the first attach attempt and the
            // first idle scan restart need no waiting.
            DateTime try_conn_ts = new DateTime();
            DateTime last_scan_ts = new DateTime();
            while (_isRunning)
            {
                Thread.Sleep(20);
                LECommand cmd;
                lock (_lock)
                {
                    // Refreshed each pass for LEComm_HasSlot: 8 listed devices read false, 7 read
                    // true. _lock is static, so it is shared by all LEComm instances.
                    g_has_empty_slot = _connectedDevices.Count < MAX_CONNECTIONS;
                }
                // While the dongle is not attached, the pass only sleeps and queued commands wait.
                if (_comm.IsAttached())
                {
                    // A reopened port or a dongle error forces a detach and a fresh attach, the
                    // same as an attach that has not yet succeeded.
                    if (_comm.PortReOpened() || _comm.GotError() || !g_is_attached)
                    {
                        if (g_is_attached)
                        {
                            // Links are closed and devices are failed but kept on the list; the
                            // second argument resets the dongle only after an error.
                            StopReading(false, _comm.GotError());
                            g_is_attached = false;
                            try_conn_ts = DateTime.Now;
                        }
                        DateTime time_now = DateTime.Now;
                        TimeSpan time_span = time_now.Subtract(try_conn_ts);
                        // Attach is retried no more often than every 2000 ms.
                        if (time_span.TotalMilliseconds > 2000)
                        {
                            try_conn_ts = DateTime.Now;
                            g_is_attached = _comm.Attach();
                            if (g_is_attached)
                            {
                                // Handles 0 to 7 are disconnected without checking, so no link
                                // from before the reattach stays open.
                                for (byte hdl_idx = 0; hdl_idx < MAX_CONNECTIONS; hdl_idx++)
                                {
                                    _comm.ConnectionDisconnect(hdl_idx);
                                }
                                lock (_lock)
                                {
                                    foreach (LEDevice device in _connectedDevices)
                                    {
                                        device.invalidateConnection();
                                    }
                                }
                                _comm.ScanStart(false);
                                lock (_lock)
                                {
                                    foreach (LEDevice device in _connectedDevices)
                                    {
                                        if ((device.connectionState != LEDevice.STATE_INACTIVE) && (device.connectionState != LEDevice.STATE_STANDBY))
                                        {
                                            // Active devices are pushed to NEED_CONNECT so the
                                            // state machine reconnects them one at a time.
                                            device.setState(LEDevice.STATE_NEED_CONNECT);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (g_is_attached)
                    {
                        // Only one command is taken per pass, so five queued commands need five
                        // passes, each at least 20 ms.
                        cmd = null;
                        lock (((System.Collections.ICollection)_queue).SyncRoot)
                        {
                            if (_queue.Count > 0)
                            {
                                cmd = _queue.Dequeue();
                            }
                        }

                        if (cmd != null)
                        {
                            DebugWriteLine("Got command " + cmd.cmdCode);
                            switch (cmd.cmdCode)
                            {
                                case LECommand.CMD_SCAN_START:
                                    _comm.ScanStart(false);
                                    break;

                                case LECommand.CMD_SCAN_STOP:
                                    _comm.ScanStop();
                                    break;

                                case LECommand.CMD_CONNECT_DEV:
                                    ScheduleReading((string)cmd.arg0, (int)cmd.arg3, (LEInterface.LEInterfaceDataHandler)cmd.arg1, (bool)cmd.arg2);
                                    break;

                                case LECommand.CMD_DISCONNECT_DEV:
                                    DisconnectDevice((string)cmd.arg0);
                                    break;

                                case LECommand.CMD_BLE_PARAMS:
                                    ChangeBleParams((ushort)cmd.arg0, (ushort)cmd.arg1, (ushort)cmd.arg2, (ushort)cmd.arg3, (ushort)cmd.arg4, (ushort)cmd.arg5);
                                    break;
                                case LECommand.CMD_FILTER_MODE:
                                    nameFilterOn = (bool)cmd.arg0;
                                    break;
                                default:
                                    // Unknown command!
                                    break;
                            }
                        }
                        // Events are handled after the command and before the state machine. A
                        // device scheduled in this pass already gets matching events, and the
                        // state machine handles its NEED_CONNECT state in the same pass.
                        foreach (Object evt in _comm.GetAndCleanNewEvents())
                        {
                            process_ble_event(evt);
                        }
                        bool process_needed = false;
                        lock (_lock)
                        {
                            foreach (LEDevice device in _connectedDevices)
                            {
                                // If any device reports isConnecting, process_needed starts true
                                // and every NEED_CONNECT device waits this pass.
                                if (device.isConnecting())
                                {
                                    process_needed = true;
                                    break;
                                }
                            }
                            if (g_prev_count != _connectedDevices.Count)
                            {
                                DebugWriteLine("Device count now [" + _connectedDevices.Count + "]");
                                g_prev_count = _connectedDevices.Count;
                            }
                            /*
                             * Handle all devices on the list and see if there is anything to do to devices,
                             * like change state.
                             */
                            foreach (LEDevice device in _connectedDevices)
                            {
                                process_needed |= process_device_state(device, process_needed);
                            }

                        }
                        // With no connection activity, scanning is restarted at most every 5000
                        // ms. This undoes both LEComm_ScanFinish and the ScanStop sent before each
                        // connection attempt.
                        if (!process_needed)
                        {
                            // nothing active going on, check in few seconds if scan needs to be restarted
                            DateTime time_now = DateTime.Now;
                            TimeSpan time_span = time_now.Subtract(last_scan_ts);
                            if (time_span.TotalMilliseconds > 5000)
                            {
                                _comm.ScanStart(false);
                                last_scan_ts = DateTime.Now;
                            }
                        }
                    }
                }
            }
            // On exit, links are closed and devices removed while the dongle is still attached;
            // the dongle is then disposed.
            if (g_is_attached)
            {
			    StopReading(true, false);
            }
            _comm.Dispose();
        }

		/*
		 * Change state of all devices. Terminate all BLE connections. Clear scanned result list.
		 */
		private bool StopReading(bool remove_devices, bool reset)
		{
			DebugWriteLine("Stop reading all");
			lock (_lock)
			{
					foreach (LEDevice device in _connectedDevices)
					{
						// Devices that are idle, in NEED_CONNECT, or without a valid handle hold
						// no link to close.
						if ((device.connectionState != LEDevice.STATE_STANDBY) && (device.connectionState != LEDevice.STATE_NEED_CONNECT) && (device.connectionHdl != LEDevice.HANDLE_INVALID))
						{
							_comm.ConnectionDisconnect((byte)device.connectionHdl);
							// Devices that stay listed are failed, and on the next successful
							// attach ThreadRun moves the active ones to NEED_CONNECT.
							if (!remove_devices)
							{
								if ((device.connectionState != LEDevice.STATE_STANDBY) && (device.connectionState != LEDevice.STATE_INACTIVE))
								{
									device.connectionFailed(false);
								}
							}
						}
					}
			}
            // The list is cleared in a second lock section, after all links were closed.
            if (remove_devices)
            {
                lock (_lock)
                {
                    _connectedDevices.Clear();
                }
            }
            _comm.ScanStop();
            // ThreadRun passes GotError here, so the dongle is reset only after an error; the
            // final call at thread exit passes false.
            if (reset)
            {
				_comm.Reset(false);
            }
			// Returns true in every case.
			return true;
		}
        private void ScheduleReading(string mac, int addrType, LEInterface.LEInterfaceDataHandler newDataHandler, bool isAdvertise)
        {
            DebugWriteLine("Schedule reading[" + mac + "] is advertise[" + isAdvertise + "]");
            lock (_lock)
            {
                LEDevice device = _connectedDevices.Find(LEDevice.ByAddrStr(mac));
                if (null == device)
                {
                    // addrType is used only when a new LEDevice is created; a listed device keeps
                    // its address type.
                    device = new LEDevice(mac, (byte)addrType, isAdvertise);
                    _connectedDevices.Add(device);
                }
                else
                {
                    // A reused device has ClearDataCallback run before newDataHandler is
                    // subscribed.
                    device.ClearDataCallback();
                }
                // The advertise flag of the latest request wins, also for a reused device.
                device.isAdvertise = isAdvertise;
                device.LEInterfaceDataArrived += newDataHandler;
                // NEED_CONNECT makes the state machine start a connection on the next pass, once
                // no other device is connecting.
                device.setState(LEDevice.STATE_NEED_CONNECT);
                device.tsConnectionStarted = 0;
            }
        }
        /*
		 * Terminate BLE connection and remove device from the list.
		 */
        private bool DisconnectDevice(string mac)
        {
            bool finalResult = false;
            lock (_lock)
            {
                int i = _connectedDevices.FindIndex(LEDevice.ByAddrStr(mac));
                if (i < 0)
                {
                    // An unknown address counts as done and returns true.
                    return true;
                }
                LEDevice device = _connectedDevices[i];
                DebugWriteLine("Disconnect device[" + device.Mac + "]");
                // Only connecting or listening devices have their link closed; a device in any
                // other state is only removed, and the method returns true either way.
                if (device.isConnecting() || device.connectionState == LEDevice.STATE_LISTENING_MEASUREMENTS)
                {
                    finalResult = _comm.ConnectionDisconnect((byte)device.connectionHdl);
                }
                device.invalidateConnection();
                finalResult = true;
                _connectedDevices.RemoveAt(i);
            }
            return finalResult;
        }

        /// <summary>
        /// Connection values take effect at the next StartReading from NEED_CONNECT, and nothing is
        /// sent for open links. The scan values go to the dongle at once through ScanParams.
        /// </summary>
        private bool ChangeBleParams(ushort scan_interval, ushort scan_window, ushort conn_interval_min, ushort conn_interval_max, ushort timeout, ushort latency)
        {
            this.scan_interval = scan_interval;
            this.scan_window = scan_window;
            this.conn_interval_min = conn_interval_min;
            this.conn_interval_max = conn_interval_max;
            this.timeout = timeout;
            this.latency = latency;
            return _comm.ScanParams(false, scan_interval, scan_window);
        }

		/*
		 * Is dongle attached. Set in ThreadRun.
		 */
        private bool g_is_attached;
		/*
		 * For thread synchronization.
		 */
		private static readonly object _lock = new object();
        /// <summary>
        /// Starts true, so LEComm_HasSlot reports a free slot before the worker's first pass.
        /// </summary>
        bool g_has_empty_slot = true;
	}
}
