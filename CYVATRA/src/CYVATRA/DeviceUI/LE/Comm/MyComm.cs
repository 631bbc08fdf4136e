/*
 * Drives a BGLib-based BLE dongle over a serial port from a dedicated worker thread. Public
 * methods build command bytes with bglib and put them on a queue. Most of them then busy-wait in
 * WaitCmdRetFlag until a response handler sets the matching volatile flag, or until 500 ms pass.
 * The worker thread owns the SerialPort: it opens and reopens it, applies port name changes,
 * resets it after errors and sends one queued command per pass. Received bytes go to bglib.Parse
 * from the port's DataReceived callback; response handlers set flags and results, and event
 * handlers append their arguments to a list that callers drain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Threading;
using Bluegiga.BLE.Responses.ATTClient;
using Bluegiga.BLE.Responses.GAP;
using Bluegiga.BLE.Responses;
using Bluegiga.BLE;
using Bluegiga;

namespace CYVATRA.DeviceUI.LE.Comm
{
    class MyComm
    {
        //thread data //
        private SerialPort _serialAPI = null;
        /// <summary>
        /// Runs ThreadRun for the life of the object and stops once Dispose clears _isRunning.
        /// </summary>
        private Thread _workerThread = null;
        /// <summary>
        /// Commands wait here until the worker dequeues them. SendCommand and the worker both lock
        /// the queue's SyncRoot.
        /// </summary>
        private Queue<CommCmd> _queue = null;
        /// <summary>
        /// Set by the constructor and by ChangeName, and cleared by the worker only after it has
        /// closed the port and applied _port_name.
        /// </summary>
        private bool _port_name_changed = false;

        private bool _isUart;
        private string _port_name = "";
        //thread data //

        private int _errorGot = 0;
        /// <summary>
        /// _errorGot and _isAttached hold 0 or 1 and are written through Interlocked. _errorGot is
        /// raised by the serial error callbacks, by receive failures and by failed sends, and is
        /// cleared when the worker resets the port. _isAttached is 1 from a successful Open until
        /// that reset.
        /// </summary>
        private int _isAttached = 0;

        private BGLib bglib = new BGLib();
        /// <summary>
        /// This field is static, so every MyComm instance shares one lock. It guards the event
        /// list, the port name with its change flag, and g_com_error and g_com_reopened.
        /// </summary>
        private static readonly object _api_lock = new object();

		/* Busy-Loop Flags */
		private volatile int g_system_address_rx_flag;
        /// <summary>
        /// Each *_flag pairs with a WaitCmdRetFlag call: a bglib handler sets it to 1 and the
        /// waiter clears it. The *_result fields and the connect handle carry values from the
        /// reply, and callers read them only after the flag has been seen.
        /// </summary>
        private volatile int g_gap_connect_rx_flag;
        private volatile int g_gap_connect_result;
        private volatile int g_gap_connect_handle;
        private volatile int g_gap_disconnect_reply_rx_flag;
        private volatile int g_gap_hello_rx_flag;
        private volatile int g_gap_end_rx_flag;
        private volatile int g_gap_mode_flag;
        private volatile int g_gap_scan_params_flag;
        private volatile int g_gap_discover_flag;
        private volatile int g_gap_att_client_read_flag;
        private volatile int g_gap_att_client_read_result;
        private volatile int g_gap_att_client_find_flag;
        private volatile int g_gap_att_client_find_result;
        private volatile int g_gap_attr_write_flag;
        private volatile int g_gap_attr_write_result;
        private volatile int g_gap_attr_read_flag;
        private volatile int g_gap_attr_read_result;
        /// <summary>
        /// The worker sets these two; GotError and PortReOpened clear them as they read them, so
        /// each report is seen once.
        /// </summary>
        private bool g_com_error = false;
        private bool g_com_reopened = false;

        /// <summary>
        /// The worker loop checks this on every pass, and Dispose sets it to false to end the loop.
        /// </summary>
        private bool _isRunning = true;

        /// <summary>
        /// Event arguments from the bglib event handlers collect here, oldest first, until
        /// GetAndCleanNewEvents takes them.
        /// </summary>
        private List<Object> g_ble_events_queue = new List<object>();

        /// <summary>
        /// An empty name throws, and a null name throws NullReferenceException from Equals. Because
        /// _port_name_changed is set, the worker's first pass closes the port, copies the name into
        /// it and marks it detached. It then opens the port at once, since retryDelay starts at
        /// DateTime's minimum.
        /// </summary>
        public MyComm(string _name, bool _isUart)
        {
            if (_name.Equals("")) {
                throw new Exception();
            }
            _port_name = _name;
            _port_name_changed = true;
            this._isUart = _isUart;

            // The queue must exist before the thread starts, because the worker reads it on its
            // first pass.
            this._queue = new Queue<CommCmd>();
            this._workerThread = new Thread(new ThreadStart(this.ThreadRun));
            this._workerThread.Start();
        }

        /// <summary>
        /// Waits up to 2000 ms for the worker to leave its loop and close the port. If the thread
        /// has not finished by then, it is aborted.
        /// </summary>
        public void Dispose()
        {
            this._isRunning = false;

            if (!_workerThread.Join(2000))
            {
                _workerThread.Abort();
            }
        }

        /// <summary>
        /// Copying and clearing under the same lock the handlers use means each event is returned
        /// exactly once, and none added in between is lost.
        /// </summary>
        public List<object> GetAndCleanNewEvents() {
            List<object> r;
            lock (_api_lock)
            {
                r = new List<object>(g_ble_events_queue);
                g_ble_events_queue.Clear();
            }
            return r;
        }

        /// <summary>
        /// Only records the name. On a later pass the worker closes the port, sets PortName and
        /// then reopens it, no sooner than 6 seconds after its last open attempt.
        /// </summary>
        public bool ChangeName(string name) {
            lock (_api_lock)
            {
                _port_name_changed = true;
                _port_name = name;
            }
            return false;
        }

        /// <summary>
        /// Read-and-clear: returns true once after each successful reopen by the worker.
        /// </summary>
        public bool PortReOpened() {
            bool reopened;
            lock (_api_lock)
            {
                reopened = g_com_reopened;
                g_com_reopened = false;
            }
            return reopened;
        }

        /// <summary>
        /// Read-and-clear: returns true once after the worker has seen a port error and started
        /// resetting the port.
        /// </summary>
        public bool GotError()
        {
            bool con_error;
            lock (_api_lock) {
                con_error = g_com_error;
                g_com_error = false;
            }
            return con_error;
        }

        /// <summary>
        /// Returns true from a successful open until the worker resets the port after an error or a
        /// name change.
        /// </summary>
        public bool IsAttached()
        {
            return Object.Equals(_isAttached, 1);
        }

        /// <summary>
        /// Handshake with the dongle: a hello command, then an address request, each given 500 ms
        /// for its response. If the hello reply is missing, false is returned before the address
        /// request is queued. Both commands are only queued and go out on the worker's next passes,
        /// so each wait also covers that delay.
        /// </summary>
        public Boolean Attach()
        {
            bool ret = false;

            DebugWriteLine("Attach");
            bglib.SetPacketMode(_isUart);
            var cmd = bglib.BLECommandSystemHello();
            SendCommand(cmd);

            if (!WaitCmdRetFlag(ref g_gap_hello_rx_flag, 500))
                return ret;

            cmd = bglib.BLECommandSystemAddressGet();
            SendCommand(cmd);

            /* ble_rsp_system_address_get */
            ret = WaitCmdRetFlag(ref g_system_address_rx_flag, 500);

            return ret;
        }

        /// <summary>
        /// Queues a GAP discover with argument 1 and waits only for that command's response. Scan
        /// results come later as scan response events from GetAndCleanNewEvents.
        /// </summary>
        public Boolean ScanStart(Boolean active)
        {
            DebugWriteLine("Start scan");

            var cmd = bglib.BLECommandGAPDiscover(1);
            SendCommand(cmd);

            return WaitCmdRetFlag(ref g_gap_discover_flag, 500);
        }

        /// <summary>
        /// Returns true as soon as the reset command is queued; no response is awaited. dfu becomes
        /// the byte 1 or 0 in the command.
        /// </summary>
        public Boolean Reset(Boolean dfu)
        {
            DebugWriteLine("Reset dongle");

            var cmd = bglib.BLECommandSystemReset((byte)(dfu? 1 : 0));
            SendCommand(cmd);

            return true;
        }

        public Boolean ScanParams(Boolean active, UInt16 scan_interval, UInt16 scan_window)
        {
            DebugWriteLine("Set scan params");

            // active becomes the byte 1 or 0 after the two intervals, which are passed through
            // unchanged.
            var cmd = bglib.BLECommandGAPSetScanParameters(scan_interval, scan_window, (byte)(active ? 1 : 0));
            SendCommand(cmd);

            /* ble_rsp_gap_scan_params */
            return WaitCmdRetFlag(ref g_gap_scan_params_flag, 500);
        }

        /// <summary>
        /// Waits on g_gap_end_rx_flag, which ConnectionDisconnect also uses for its second step.
        /// </summary>
        public Boolean ScanStop()
        {
            DebugWriteLine("ScanStop");

            var cmd = bglib.BLECommandGAPEndProcedure();
            SendCommand(cmd);

            /* ble_rsp_gap_end_procedure */
            return WaitCmdRetFlag(ref g_gap_end_rx_flag, 500);
        }

        /// <summary>
        /// Connects directly to addr and waits for the connect-direct response. On result 0 the
        /// handle from that response is copied into handle, and the shared handle and result are
        /// set back to 0xff and 0. On a nonzero result or a timeout, false is returned and handle
        /// is left as it was.
        /// </summary>
        public Boolean StartReading(Byte[] addr, Byte type, UInt16 conn_interval_min, UInt16 conn_interval_max, UInt16 timeout, UInt16 latency, ref Byte handle)
        {
            Boolean ret = false;

            DebugWriteLine("Start reading");

            var cmd = bglib.BLECommandGAPConnectDirect(addr, type, conn_interval_min, conn_interval_max, timeout, latency);
            SendCommand(cmd);

            /* CMD_GAP_CONNECT */
            ret = WaitCmdRetFlag(ref g_gap_connect_rx_flag, 500);

            if (ret) {
                /* EVT_GAP_CONNECT */
                if (Object.Equals(g_gap_connect_result, 0))
                {
                    ret = true;

                    handle = (Byte)g_gap_connect_handle;

                    Interlocked.Exchange(ref g_gap_connect_handle, 0xff);
                    Interlocked.Exchange(ref g_gap_connect_result, 0);
                }
                else {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Two steps: disconnect hdl and wait for the response, then end the GAP procedure and wait
        /// again. Only the end-procedure response decides the return value.
        /// </summary>
        public Boolean ConnectionDisconnect(Byte hdl)
        {
            DebugWriteLine("Connection disconnect [" + hdl.ToString() + "]");

            var cmd = bglib.BLECommandConnectionDisconnect(hdl);
            SendCommand(cmd);

            /* EVT_CONN_DISCONNECT */
            WaitCmdRetFlag(ref g_gap_disconnect_reply_rx_flag, 500);

            /* CMD_GAP_END_PROC */
            cmd = bglib.BLECommandGAPEndProcedure();
            SendCommand(cmd);

            /* EVT_GAP_END */
            return WaitCmdRetFlag(ref g_gap_end_rx_flag, 500);
        }

        /// <summary>
        /// Requests groups of the given type over the whole handle range, 0x0001 to 0xFFFF. True
        /// means only that the request got a zero result. Each group found arrives later as a
        /// GroupFoundEventArgs in the list from GetAndCleanNewEvents.
        /// </summary>
        public Boolean DiscoverServices(Byte connection, Byte[] service)
        {
            Boolean ret = false;

            DebugWriteLine("Discover services [" + connection.ToString() +"]");

            var cmd = bglib.BLECommandATTClientReadByGroupType(connection, /* atthandle_start */ 0x0001, /* atthandle_end */ 0xFFFF, service);
            SendCommand(cmd);

            /* EVT_ATT_READ_BY_GROUP */
            ret = WaitCmdRetFlag(ref g_gap_att_client_read_flag, 500);

            if (ret)
            {
                // A nonzero result is a refused request, as is a timeout.
                if (!Object.Equals(g_gap_att_client_read_result, 0))
                {
                    ret = false;
                }
            }
            return ret;
        }


        /// <summary>
        /// Asks for the attribute handles and UUIDs between the two bounds. As with
        /// DiscoverServices, the answers arrive later as FindInformationFoundEventArgs entries in
        /// the event list.
        /// </summary>
        public Boolean DiscoverAttributes(Byte connection, UInt16 att_handlesearch_start, UInt16 att_handlesearch_end)
        {
            Boolean ret = false;

            DebugWriteLine("Discover attrs [" + connection.ToString() + "]");

            var cmd = bglib.BLECommandATTClientFindInformation(connection, att_handlesearch_start, att_handlesearch_end);
            SendCommand(cmd);

            ret = WaitCmdRetFlag(ref g_gap_att_client_find_flag, 500);

            if (ret)
            {
                // A nonzero result gives false, as a timeout does.
                if (!Object.Equals(g_gap_att_client_find_result, 0))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// True reflects only the result of the immediate response, read from
        /// g_gap_attr_write_result after the flag is seen.
        /// </summary>
        public Boolean WriteAttribute(Byte connection, UInt16 att_handle, Byte[] data)
        {
            Boolean ret = false;

            DebugWriteLine("Write attr [" + connection.ToString() + "]");

            var cmd = bglib.BLECommandATTClientAttributeWrite(connection, att_handle, data);
            SendCommand(cmd);

            ret = WaitCmdRetFlag(ref g_gap_attr_write_flag, 500);

            if (ret)
            {
                // As in discovery, a nonzero result gives false.
                if (!Object.Equals(g_gap_attr_write_result, 0))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Requests the value at att_handle. The value itself reaches the caller later as an
        /// AttributeValueEventArgs in the event list.
        /// </summary>
        public Boolean ReadAttribute(Byte connection, UInt16 att_handle)
        {
            Boolean ret = false;

            DebugWriteLine("Read attr [" + connection.ToString() + "]");

            var cmd = bglib.BLECommandATTClientReadByHandle(connection, att_handle);
            SendCommand(cmd);

            ret = WaitCmdRetFlag(ref g_gap_attr_read_flag, 500);

            // As in the other ATT calls, a nonzero result returns false.
            if (ret && Object.Equals(g_gap_attr_read_result, 0))
            {
                ret = true;
            }
            else
            {
                DebugWriteLine("Read attr failed!");
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Only enqueues. The worker sends at most one command per pass, in the order they were
        /// queued.
        /// </summary>
        private void SendCommand(byte[] cmd_data)
        {
            var cmd = new CommCmd();
            cmd.cmdCode = CommCmd.SEND_DATA;
            cmd.data = cmd_data;
            lock (((System.Collections.ICollection)this._queue).SyncRoot)
                this._queue.Enqueue(cmd);
        }

        /// <summary>
        /// Polls every 5 ms until the flag is nonzero or timeout_ms has passed since the call, then
        /// checks the flag once more. Example: with the default 500 ms, a reply after 120 ms is
        /// seen within about 5 ms and gives true; no reply by 500 ms gives false. The flag is
        /// cleared on both paths, so the next command of the same kind starts from 0.
        /// </summary>
        private Boolean WaitCmdRetFlag(ref int reply_got_flag, long timeout_ms = 500)
        {
            Boolean ret = false;

            TimeSpan diff;
            DateTime tm1, tm2;

            tm1 = DateTime.Now;

            do
            {
                Thread.Sleep(5);

                if (!Object.Equals(reply_got_flag, 0))
                    break;

                tm2 = DateTime.Now;
                diff = tm2.Subtract(tm1);

            } while (diff.TotalMilliseconds < timeout_ms);

            if (Object.Equals(reply_got_flag, 0))
            {
                DebugWriteLine("ERR! Got timeout");
            }
            else
            {
                ret = true;
            }

            Interlocked.Exchange(ref reply_got_flag, 0);

            return ret;
        }

        private void DebugWriteLine(string str) {
        }

        private void ResetDongle()
        {
            byte[] cmd = bglib.BLECommandSystemReset(/* boot_in_dfu */ 0);

            try
            {
                bglib.SendCommand(_serialAPI, cmd);
                _serialAPI.Close();
            }
            catch (Exception) {
            }
        }

		/// <summary>
		/// Sets the flag that Attach waits on after its address request.
		/// </summary>
		private void SystemGetAddressEvent(object sender, Bluegiga.BLE.Responses.System.AddressGetEventArgs e) {
			// details about the response are available via the event arguments
			// > e.address
			DebugWriteLine("System address [" + Utils.ByteArrayToHexString(e.address) + "]");
			Interlocked.Exchange(ref g_system_address_rx_flag, 1); 
		}

		/// <summary>
		/// Scan results raise no flag; each one is queued for the caller to poll.
		/// </summary>
		private void GAPScanResponseEvent(object sender, Bluegiga.BLE.Events.GAP.ScanResponseEventArgs e) {
			// details about the event are available via the event arguments
			// > e.rssi
			// > e.packet_type
			// > e.sender
			// > e.address_type
			// > e.bond
			// > e.data
			string temp = String.Format("ble_evt_gap_scan_response: rssi={0}, packet_type={1}, sender=[ {2}], address_type={3}, bond={4}, data=[ {5}]", 
				e.rssi, e.packet_type, Utils.ByteArrayToHexString(e.sender), e.address_type, e.bond, Utils.ByteArrayToHexString(e.data));

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }

		/// <summary>
		/// Disconnect events are queued; the response to a disconnect request is handled separately
		/// by ConnectionDisconnectResponse.
		/// </summary>
		private void ConnectionDisconnectedEvent(object sender, Bluegiga.BLE.Events.Connection.DisconnectedEventArgs e) {
			// details about the event are available via the event arguments
			// > e.connection
			// > e.reason
			string temp = String.Format("ble_evt_connection_disconnected: connection={0}, reason={1}", e.connection, e.reason);

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }

		/// <summary>
		/// The connection update response is neither flagged nor queued.
		/// </summary>
		private void ConnectionUpdateEvent(object sender, Bluegiga.BLE.Responses.Connection.UpdateEventArgs e) {
			// details about the response are available via the event arguments
			// > e.connection
			// > e.result
			string temp = String.Format("ble_evt_connection_update: connection={0}, result={1}", e.connection, e.result);

			DebugWriteLine(temp);
		}

		private void GAPConnectDirectResponseEvent(object sender, Bluegiga.BLE.Responses.GAP.ConnectDirectEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			// > e.connection_handle
			string temp = String.Format("ble_gap_connection_direct_status: connection={0}, flags={1}", e.connection_handle, e.result);

			DebugWriteLine(temp);

			/* BLE_RSP_GAP_CONNECT_DIRECT */
			Interlocked.Exchange(ref g_gap_connect_handle, e.connection_handle);
			Interlocked.Exchange(ref g_gap_connect_result, e.result);
			// The flag is raised last, after the handle and result are stored, so StartReading
			// reads current values once it sees the flag.
			Interlocked.Exchange(ref g_gap_connect_rx_flag, 1);
		}

		/// <summary>
		/// Raises the flag that ConnectionDisconnect's first wait polls; the result is not stored.
		/// </summary>
		private void ConnectionDisconnectResponse(object sender, Bluegiga.BLE.Responses.Connection.DisconnectEventArgs e) {
			// details about the response are available via the event arguments
			// > e.connection    
			// > e.result
			string temp = String.Format("ble_gap_disconnect_status: connection={0}, flags={1}", e.connection, e.result);

			/* BLE_RSP_CONNECTION_DISCONNECT */
			Interlocked.Exchange(ref g_gap_disconnect_reply_rx_flag, 1);
		}

		/// <summary>
		/// Sets the flag that Attach waits on first.
		/// </summary>
		private void SystemHelloResponse(object sender, Bluegiga.BLE.Responses.System.HelloEventArgs e) {
			// details about the response are available via the event arguments
			string temp = String.Format("ble_system_hello_reply");
			DebugWriteLine(temp);

            lock (_api_lock)
            {
                Interlocked.Exchange(ref g_gap_hello_rx_flag, 1);
            }
        }

		private void GapEndProcedureResponse(object sender, Bluegiga.BLE.Responses.GAP.EndProcedureEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			string temp = String.Format("ble_gap_end_proc_reply={0}", e.result);

			DebugWriteLine(temp);

			// ScanStop and ConnectionDisconnect both wait on this flag.
			Interlocked.Exchange(ref g_gap_end_rx_flag, 1);
		}

		private void GapSetModeResponse(object sender, Bluegiga.BLE.Responses.GAP.SetModeEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			string temp = String.Format("ble_gap_set_mode_reply result={0}", e.result);

			DebugWriteLine(temp);

			Interlocked.Exchange(ref g_gap_mode_flag, 1);
		}

		private void GapScanParamsResponse(object sender, Bluegiga.BLE.Responses.GAP.SetScanParametersEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			string temp = String.Format("ble_gap_scan_params_reply: result={0}", e.result);

			DebugWriteLine(temp);

			// Pairs with ScanParams. The result code is not stored, so any response counts as
			// success.
			Interlocked.Exchange(ref g_gap_scan_params_flag, 1);
		}

		private void GapDiscoverResponse(object sender, Bluegiga.BLE.Responses.GAP.DiscoverEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			string temp = String.Format("ble_gap_discover_reply: result={0}", e.result);

			DebugWriteLine(temp);

			// Pairs with ScanStart, which also succeeds on any response, because the result is not
			// kept.
			Interlocked.Exchange(ref g_gap_discover_flag, 1);
		}

		private void AttClientReadGroupResponse(object sender, Bluegiga.BLE.Responses.ATTClient.ReadByGroupTypeEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			// > e.connection
			string temp = String.Format("ble_att_client_group_response: result={0} connection={1}", e.result, e.connection);

			DebugWriteLine(temp);

			Interlocked.Exchange(ref g_gap_att_client_read_result, e.result);
			// The result is stored before the flag, so DiscoverServices reads it right after its
			// wait ends.
			Interlocked.Exchange(ref g_gap_att_client_read_flag, 1);
		}

		private void AttClientFindResponse(object sender, Bluegiga.BLE.Responses.ATTClient.FindInformationEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			// > e.connection
			string temp = String.Format("ble_att_client_find_response: result={0} connection={1}", e.result, e.connection);

			DebugWriteLine(temp);

			Interlocked.Exchange(ref g_gap_att_client_find_result, e.result);
			// The result is stored before the flag for DiscoverAttributes, in the same order as
			// the other ATT responses.
			Interlocked.Exchange(ref g_gap_att_client_find_flag, 1);
		}

		private void AttAttrWriteResponse(object sender, Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			// > e.connection
			string temp = String.Format("ble_attr_write_response: result={0} connection={1}", e.result, e.connection);

			DebugWriteLine(temp);

			Interlocked.Exchange(ref g_gap_attr_write_result, e.result);
			// The result is stored before the flag for WriteAttribute.
			Interlocked.Exchange(ref g_gap_attr_write_flag, 1);
		}

		private void AttAttrReadResponse(object sender, Bluegiga.BLE.Responses.ATTClient.ReadByHandleEventArgs e) {
			// details about the response are available via the event arguments
			// > e.result
			// > e.connection
			string temp = String.Format("ble_attr_read_response: result={0} connection={1}", e.result, e.connection);

			DebugWriteLine(temp);

			Interlocked.Exchange(ref g_gap_attr_read_result, e.result);
			// The result is stored before the flag for ReadAttribute.
			Interlocked.Exchange(ref g_gap_attr_read_flag, 1);
		}

		/// <summary>
		/// Queued for GetAndCleanNewEvents with the other event types; callers tell them apart by
		/// their argument type.
		/// </summary>
		private void ConnectionStatusEvent(object sender, Bluegiga.BLE.Events.Connection.StatusEventArgs e) {
			// details about the event are available via the event arguments
			// > e.connection
			// > e.flags
			// > e.address
			// > e.address_type
			// > e.conn_interval
			// > e.timeout
			// > e.latency
			// > e.bonding
			string temp = String.Format("ble_evt_connection_status: connection={0}, flags={1}, address=[ {2}], address_type={3}, conn_interval={4}, timeout={5}, latency={6}, bonding={7}", 
				e.connection, e.flags, Utils.ByteArrayToHexString(e.address), e.address_type, e.conn_interval, e.timeout, e.latency, e.bonding);

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }

		private void ATTClientGroupFoundEvent(object sender, Bluegiga.BLE.Events.ATTClient.GroupFoundEventArgs e) {
			// details about the event are available via the event arguments
			// > e.connection
			// > e.start
			// > e.end
			// > e.uuid
			string temp = String.Format("ble_evt_attclient_group_found: connection={0}, start={1}, end={2}, uuid=[ {3}]", e.connection, e.start, e.end, Utils.ByteArrayToHexString(e.uuid));

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }
	
		private void ATTClientFindInformationFoundEvent(object sender, Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventArgs e) {
			// details about the event are available via the event arguments
			// > e.connection
			// > e.chrhandle
			// > e.uuid
			string temp = String.Format("ble_evt_attclient_find_information_found: connection={0}, chrhandle={1}, uuid=[ {2}]", e.connection, e.chrhandle, Utils.ByteArrayToHexString(e.uuid));

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }
	
        private void ATTClientProcedureCompletedEvent(object sender, Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventArgs e) {
			// details about the event are available via the event arguments
			// > e.connection
			// > e.result
			// > e.chrhandle
			string temp = String.Format("ble_evt_attclient_procedure_completed: connection={0}, result={1}, chrhandle={2}", e.connection, e.result, e.chrhandle);

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }

        private void ATTClientAttributeValueEvent(object sender, Bluegiga.BLE.Events.ATTClient.AttributeValueEventArgs e) {
			// details about the event are available via the event arguments
			// > e.connection
			// > e.atthandle
			// > e.type
			// > e.value
			string temp = String.Format("ble_evt_attclient_attribute_value: connection={0}, atthandle={1}, type={2}, value=[ {3}]", e.connection, e.atthandle, e.type, Utils.ByteArrayToHexString(e.value));

			DebugWriteLine(temp);

            lock (_api_lock)
            {
                g_ble_events_queue.Add(e);
            }
        }

        /// <summary>
        /// Both error callbacks only set _errorGot; the worker does the closing and reopening on
        /// its own thread.
        /// </summary>
        private void ComErrorHandler(object sender)
        {
            DebugWriteLine("Port error");
            Interlocked.Exchange(ref _errorGot, 1);
        }

        private void ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e) {
            DebugWriteLine("Port error: " + e.ToString());
            Interlocked.Exchange(ref _errorGot, 1);
        }

		/// <summary>
		/// Runs on the thread SerialPort uses for its events, not on the worker. It reads exactly
		/// the bytes waiting now and passes them to bglib.Parse one at a time, so bytes reach the
		/// parser in arrival order across callbacks. Any exception, such as a read from a closed
		/// port, sets _errorGot so the worker resets the port.
		/// </summary>
		private void DataReceivedHandler(object sender, System.IO.Ports.SerialDataReceivedEventArgs e) {
            try
            {
                
                SerialPort p = (SerialPort)sender;

                int bytes = p.BytesToRead;
                byte[] data = new byte[bytes];
                p.Read(data, 0, bytes);

                // A callback can find zero bytes waiting; then nothing is parsed.
                if (bytes > 0)
                {
                    DebugWriteLine(String.Format("<= RX ({0}) [ {1}]", data.Length, Utils.ByteArrayToHexString(data)));

                    for (int i = 0; i < data.Length; i++)
                    {
                        bglib.Parse(data[i]);
                    }
                }
		    } 
		    catch (Exception) {
                DebugWriteLine("IO error");
			    Interlocked.Exchange(ref _errorGot, 1);
		    }
	    }

        /// <summary>
        /// Body of the worker thread. It sets up the port at 115200 baud, 8 data bits, one stop
        /// bit, no parity and no handshake, and subscribes every bglib handler. It then loops every
        /// 10 ms until _isRunning is false, handling resets, reopening and one queued send per
        /// pass, and finally closes the port.
        /// </summary>
        private void ThreadRun()
        {
            // Holds the time of the last open attempt. Because it starts at DateTime's default,
            // year 1, the first attempt happens at once.
            DateTime retryDelay = new DateTime();

            this._serialAPI = new SerialPort();

            this._serialAPI.Handshake = Handshake.None;
            this._serialAPI.BaudRate = 115200;
            this._serialAPI.DataBits = 8;
            this._serialAPI.StopBits = StopBits.One;
            this._serialAPI.Parity = Parity.None;
            // The handlers are attached before the first Open, so no received byte or port error
            // arrives unhandled.
            this._serialAPI.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(DataReceivedHandler);
            this._serialAPI.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(ErrorReceived);
            this._serialAPI.PortName = _port_name;

            this.bglib.BLEEventComError += new Bluegiga.BLE.Events.IO.EventComErrorHandler(ComErrorHandler);

            /* Callbacks, see BGLib.cs */
            this.bglib.BLEEventGAPScanResponse += new Bluegiga.BLE.Events.GAP.ScanResponseEventHandler(GAPScanResponseEvent);
            this.bglib.BLEEventConnectionStatus += new Bluegiga.BLE.Events.Connection.StatusEventHandler(ConnectionStatusEvent);
            this.bglib.BLEEventConnectionDisconnected += new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(ConnectionDisconnectedEvent);
            this.bglib.BLEEventATTClientGroupFound += new Bluegiga.BLE.Events.ATTClient.GroupFoundEventHandler(ATTClientGroupFoundEvent);
            this.bglib.BLEEventATTClientFindInformationFound += new Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventHandler(ATTClientFindInformationFoundEvent);
            this.bglib.BLEEventATTClientProcedureCompleted += new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(ATTClientProcedureCompletedEvent);
            this.bglib.BLEEventATTClientAttributeValue +=   new Bluegiga.BLE.Events.ATTClient.AttributeValueEventHandler(ATTClientAttributeValueEvent);

            this.bglib.BLEResponseSystemAddressGet += new Bluegiga.BLE.Responses.System.AddressGetEventHandler(SystemGetAddressEvent);
            this.bglib.BLEResponseConnectionUpdate += new Bluegiga.BLE.Responses.Connection.UpdateEventHandler(ConnectionUpdateEvent);
            this.bglib.BLEResponseGAPConnectDirect += new Bluegiga.BLE.Responses.GAP.ConnectDirectEventHandler(GAPConnectDirectResponseEvent);
            this.bglib.BLEResponseConnectionDisconnect += new Bluegiga.BLE.Responses.Connection.DisconnectEventHandler(ConnectionDisconnectResponse);
            this.bglib.BLEResponseSystemHello += new Bluegiga.BLE.Responses.System.HelloEventHandler(SystemHelloResponse);
            this.bglib.BLEResponseGAPEndProcedure += new Bluegiga.BLE.Responses.GAP.EndProcedureEventHandler(GapEndProcedureResponse);
            this.bglib.BLEResponseGAPSetMode += new Bluegiga.BLE.Responses.GAP.SetModeEventHandler(GapSetModeResponse);
            this.bglib.BLEResponseGAPSetScanParameters += new Bluegiga.BLE.Responses.GAP.SetScanParametersEventHandler(GapScanParamsResponse);
            this.bglib.BLEResponseGAPDiscover += new Bluegiga.BLE.Responses.GAP.DiscoverEventHandler(GapDiscoverResponse);
            this.bglib.BLEResponseATTClientReadByGroupType += new Bluegiga.BLE.Responses.ATTClient.ReadByGroupTypeEventHandler(AttClientReadGroupResponse);
            this.bglib.BLEResponseATTClientFindInformation += new Bluegiga.BLE.Responses.ATTClient.FindInformationEventHandler(AttClientFindResponse);
            this.bglib.BLEResponseATTClientAttributeWrite += new Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventHandler(AttAttrWriteResponse);
            this.bglib.BLEResponseATTClientReadByHandle += new Bluegiga.BLE.Responses.ATTClient.ReadByHandleEventHandler(AttAttrReadResponse);


            DebugWriteLine("Opening serial port '" + _port_name + "'");
            bool port_error_got = false;

            while (_isRunning)
            {
                Thread.Sleep(10);

                bool internalErrorGot = false;
                if (Object.Equals(_errorGot, 1)) {
                    internalErrorGot = true;    
                }

                // The name and its change flag are copied together under the lock, so a ChangeName
                // call is never seen half applied.
                bool port_name_changed = false;
                string port_name;
                lock (_api_lock)
                {
                    port_name_changed = _port_name_changed;
                    port_name = _port_name;
                }

                /* We got error from the serial port reading loop, reset the port. */
                if (internalErrorGot) {
                    lock (_api_lock)
                    {
                        g_com_error = true;
                    }
                }

                // An error and a rename both lead to the same reset: close the port, clear both
                // triggers and mark it detached, so the reopen step below runs.
                if (port_name_changed || internalErrorGot)
                {
                    try
                    {
                        this._serialAPI.Close();
                    }
                    catch (Exception) { }

                    if (port_name_changed)
                    {
                        // Closing first matters, because SerialPort.PortName cannot be set while
                        // the port is open.
                        this._serialAPI.PortName = port_name;
                    }

                    Interlocked.Exchange(ref this._errorGot, 0);
                    lock (_api_lock)
                    {
                        this._port_name_changed = false;
                    }
                    Interlocked.Exchange(ref this._isAttached, 0);
                }

                /* Serial port is not open, re-open it */
                if (Object.Equals(_isAttached, 0))
                {
                    /* Do not try to open it right away,
                     * let your system breathe a little bit and
                     * then also let the dongle to get ready, after
                     * reset it might take some time to get ready */
                    if (DateTime.Now.Subtract(retryDelay).TotalSeconds < 6 && !port_error_got)
                    {
                        // Example: if an attempt at 10.0 s fails, every pass until 16.0 s returns
                        // here, so queued commands are not sent until the port is open.
                        continue;
                    }

                    // The delay is counted from each attempt, whether it succeeded or not.
                    retryDelay = DateTime.Now;

                    /* Try to open the port */
                    try
                    {
                        this._serialAPI.Open();
                        // _isAttached is set only when Open returns and the port reports open. An
                        // Open that throws leaves it at 0, and the next try waits 6 seconds.
                        if (this._serialAPI.IsOpen)
                        {
                            Interlocked.Exchange(ref this._isAttached, 1);
                        }

                        DebugWriteLine("Port " + _port_name +" opened");
                    }
                    catch (Exception)
                    {
                        DebugWriteLine("Port "+ _port_name +" open failed");
                    }

                    /* Successfully opened */
                    if (Object.Equals(_isAttached, 1))
                    {
                        lock (_api_lock)
                        {
                            // Reported once through PortReOpened.
                            g_com_reopened = true;
                        }
                    }
                }

                CommCmd commCmd = null;
                // At most one command is taken per 10 ms pass, in the order it was queued.
                lock (((System.Collections.ICollection)this._queue).SyncRoot)
                    if (this._queue.Count > 0)
                        commCmd = this._queue.Dequeue();

                if (commCmd != null)
                {
                    if (commCmd.cmdCode == CommCmd.SEND_DATA)
                    {
                        DebugWriteLine(String.Format("=> TX ({0}) [ {1}]", commCmd.data.Length, Utils.ByteArrayToHexString(commCmd.data)));

                        // A write that fails (port not open, dongle unplugged) counts as a port
                        // error, so the next pass resets the port.
                        try
                        {
                            bglib.SendCommand(this._serialAPI, commCmd.data);
                        }
                        catch (Exception)
                        {
                            DebugWriteLine("TX error");
                            Interlocked.Exchange(ref _errorGot, 1);
                        }
                    }
                }
            }

            // Reached after Dispose ends the loop; a failure to close is ignored.
            try {
                this._serialAPI.Close();
                DebugWriteLine("Port closed");
            } catch(Exception e) {
                DebugWriteLine("Port close error: " + e.Message);
            }
        }

    }
}
