/*
 * A UdpClient subclass that speaks the command station's LAN protocol. Each public method builds
 * one or more Z21SendData frames from Z21Header, Z21XHeader and Z21Traits values and sends them,
 * and the events carry replies to subscribers. Reconnect runs the start-up sequence on the
 * DontLoseConnectionWorker thread, and Disconnect stops that thread without closing the socket.
 * Several methods sleep on the calling thread between frames, so calling them from the UI thread
 * blocks it for that time.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace SyveDex.ModelRail.Z21
{
    // https://www.z21.eu/media/Kwc_Basic_DownloadTag_Component/tag46-9997-file/1/2/4/7/9/4f4d286c9f/z21-lan-protokoll-en.pdf
    public partial class Z21 : UdpClient
    {
        /// <summary>
        /// Stops only the connection thread and clears the reference; the socket is left as it is.
        /// </summary>
        public void Disconnect()
        {
            if (DontLoseConnectionWorker is not null)
            {
                DontLoseConnectionWorker.Abort();
                DontLoseConnectionWorker = null;
            }
        }
        public string LanAdresse { get; private set; } = null;
        public int LanPort { get; private set; } = 0;
        public event EventHandler<DataEventArgs> OnReceive;
        public event EventHandler<GetSerialNumberEventArgs> OnGetSerialNumber;
        public event EventHandler<VersionInfoEventArgs> OnGetVersion;
        public event EventHandler OnTrackPowerOFF;
        public event EventHandler OnTrackPowerON;
        public event EventHandler OnProgrammingMode;
        public event EventHandler OnTrackShortCircuit;
        public event EventHandler<StateEventArgs> OnStatusChanged;
        public event EventHandler OnStopped;
        public event EventHandler<FirmwareVersionInfoEventArgs> OnGetFirmwareVersion;
        public event EventHandler<SystemStateEventArgs> OnSystemStateDataChanged;
        public event EventHandler<HardwareInfoEventArgs> OnGetHardwareInfo;
        public event EventHandler<GetLocoInfoEventArgs> OnGetLocoInfo;
        public event EventHandler<TrackPowerEventArgs> OnTrackPower;
        public event EventHandler<TrackoutEventArgs> OnTrackOut;
        public void GetSerialNumber()
        {
            Send(new Z21SendData(Z21Header.LAN_GET_SERIAL_NUMBER));
        }
        /// <summary>
        /// Sends three requests 150 ms apart: version, system state and the status-changed query.
        /// The caller waits about 300 ms.
        /// </summary>
        public void GetVersion()
        {
            Send(new Z21SendData((byte)0, Z21Header.LAN_X, Z21XHeader.LAN_X_GET_VERSION, 0x00));
            Thread.Sleep(150);
            Send(new Z21SendData(Z21Header.LAN_SYSTEM_STATE_GETDATA));
            Thread.Sleep(150);
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_STATUS_CHANGED));
        }
        public void GetStatus()
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_GET_STATUS, 0x00));
        }
        public void SetTrackPowerOFF()
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_TRACK_POWER_OFF, Z21Traits.X_HEADER));
        }
        public void SetTrackPowerON()
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_TRACK_POWER_ON, Z21Traits.X_HEADER));
        }
        public void SetStop()
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_STOP, Z21Traits.X_HEADER));
        }
        public void GetFirmwareVersion()
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_GET_FIRMWARE_VERSION, Z21Traits.X_DB0, Z21Traits.X_HEADER));
        }
        /// <summary>
        /// Sends the broadcast flag mask as a single integer value, then waits 150 ms on the
        /// caller's thread.
        /// </summary>
        public void SetBroadcastFlags()
        {
            Send(new Z21SendData(Z21Header.LAN_SET_BROADCASTFLAGS, 1767280445));
            Thread.Sleep(150);
        }
        public void SystemStateGetData()
        {
            Send(new Z21SendData(Z21Header.LAN_SYSTEM_STATE_GETDATA));
        }
        public void GetHardwareInfo()
        {
            Send(new Z21SendData(Z21Header.LAN_GET_HWINFO));
        }
        /// <summary>
        /// The first address byte is the high byte masked with X_BUSY_MASK and ORed with X_HEADER.
        /// It is followed by the low byte and a trailing check byte that Z21Traits.Xor builds from
        /// those two.
        /// </summary>
        public void GetLocoInfo(LokAdresse adresse)
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_GET_LOCO_INFO, (byte)((adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), adresse.ValueBytes.Adr_LSB, Z21Traits.Xor(Z21Traits.Xor((byte)((adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), adresse.ValueBytes.Adr_LSB))));
        }
        /// <summary>
        /// The speed-step byte follows the direction: ZDB3_18 for Forward, ZDB3_0 for Backward. Any
        /// other direction sends a ZDB3_18 frame with an extra zero byte when Besetzt is set, and
        /// otherwise falls back to Nothalt.
        /// </summary>
        public void SetLocoDrive(LokInfoData data)
        {
            switch (data.Richtung)
            {
                case RichtungsAngabe.Forward:
                    Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_LOCO_DRIVE, (byte)((data.Adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), data.Adresse.ValueBytes.Adr_LSB, SpeedStepDB3.ZDB3_18, Z21Traits.Xor(Z21Traits.Xor((byte)((data.Adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), data.Adresse.ValueBytes.Adr_LSB), SpeedStepDB3.ZDB3_18)));
                    break;
                case RichtungsAngabe.Backward:
                    Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_LOCO_DRIVE, (byte)((data.Adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), data.Adresse.ValueBytes.Adr_LSB, SpeedStepDB3.ZDB3_0, Z21Traits.Xor(Z21Traits.Xor((byte)((data.Adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), data.Adresse.ValueBytes.Adr_LSB), SpeedStepDB3.ZDB3_0)));
                    break;
                default:
                    if (data.Besetzt)
                        Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_LOCO_DRIVE, (byte)((data.Adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), data.Adresse.ValueBytes.Adr_LSB, SpeedStepDB3.ZDB3_18, Z21Traits.Xor(Z21Traits.Xor((byte)((data.Adresse.ValueBytes.Adr_MSB & Z21Traits.X_BUSY_MASK) | Z21Traits.X_HEADER), data.Adresse.ValueBytes.Adr_LSB), SpeedStepDB3.ZDB3_18), 0));
                    else
                        Nothalt();
                    break;
            }
        }
        /// <summary>
        /// A drive frame with fixed address bytes X_HEADER and 0 and speed byte ZDB3_1; it takes no
        /// address, so the same frame is sent every time.
        /// </summary>
        public void Nothalt()
        {
            Send(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_LOCO_DRIVE, Z21Traits.X_HEADER, 0x00, SpeedStepDB3.ZDB3_1, Z21Traits.Xor(Z21Traits.Xor(Z21Traits.X_HEADER, 0x00), SpeedStepDB3.ZDB3_1)));
        }
        /// <summary>
        /// Writes a console line and sends the log-off frame; Dispose calls this before closing.
        /// </summary>
        public void LogOFF()
        {
            Console.WriteLine("Sending LogOff?");
            Send(new Z21SendData((byte)0x02, (byte)0x00, Z21Header.LAN_LOGOFF, 0x00));
        }
        /// <summary>
        /// Sends the turnout frame twice: first with X_AKTIVIEREN ^ Port in the flag byte, then,
        /// data.Delay milliseconds later, with X_DE_AKTIVIEREN ^ Port. The caller blocks for that
        /// delay, and Q1 sets the bit at X_Q1_LOC in both frames. On a little-endian machine
        /// BitConverter.GetBytes puts the low address byte at index 0 and the high at index 1, so
        /// 0x0105 yields 0x01 and 0x05. The check byte is Z21Traits.Xor over the flag byte and both
        /// address bytes.
        /// </summary>
        public void SendAccessoryCmd(ZubehoerData data)
        {
            Send(new Z21SendData(BitConverter.GetBytes(data.Adresse.Value)[1], Z21Header.LAN_X, Z21XHeader.LAN_X_SET_TURNOUT, (byte)(((data.Q1 ? 1 : 0) << Z21Traits.X_Q1_LOC) |
            ((Z21Traits.X_NICHT_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_N_POSITION_LOC) | ((Z21Traits.X_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_ON_PORT_LOC)), BitConverter.GetBytes(data.Adresse.Value)[0], Z21Traits.Xor((byte)(((data.Q1 ? 1 : 0) << Z21Traits.X_Q1_LOC) |
            ((Z21Traits.X_NICHT_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_N_POSITION_LOC) | ((Z21Traits.X_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_ON_PORT_LOC)), BitConverter.GetBytes(data.Adresse.Value)[1], BitConverter.GetBytes(data.Adresse.Value)[0])));
            Thread.Sleep(data.Delay);
            Send(new Z21SendData(BitConverter.GetBytes(data.Adresse.Value)[1], Z21Header.LAN_X, Z21XHeader.LAN_X_SET_TURNOUT, (byte)(((data.Q1 ? 1 : 0) << Z21Traits.X_Q1_LOC) |
            ((Z21Traits.X_NICHT_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_N_POSITION_LOC) | ((Z21Traits.X_DE_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_ON_PORT_LOC)), BitConverter.GetBytes(data.Adresse.Value)[0], Z21Traits.Xor((byte)(((data.Q1 ? 1 : 0) << Z21Traits.X_Q1_LOC) |
            ((Z21Traits.X_NICHT_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_N_POSITION_LOC) | ((Z21Traits.X_DE_AKTIVIEREN ^ (byte)data.Port) << Z21Traits.X_ON_PORT_LOC)), BitConverter.GetBytes(data.Adresse.Value)[1], BitConverter.GetBytes(data.Adresse.Value)[0])));
        }
        /// <summary>
        /// Closes the socket for a new one, aborts a running connection thread, and starts a new
        /// one. That thread connects to Globals.Url on Globals.Port, starts receiving, and sends
        /// the start-up requests in order. Track power is switched off on every reconnect, and the
        /// waits inside GetVersion and SetBroadcastFlags fall on this thread, not the caller's.
        /// </summary>
        public void Reconnect()
        {
            Client?.Close();
            Client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            if (DontLoseConnectionWorker is not null && DontLoseConnectionWorker.IsAlive)
            {
                DontLoseConnectionWorker.Abort();
                DontLoseConnectionWorker = null;
            }
            DontLoseConnectionWorker = new(() =>
            {
                Connect(Globals.Url, Globals.Port);
                StartReceiving();
                GetSerialNumber();
                GetVersion();
                GetStatus();
                SetTrackPowerOFF();
                GetFirmwareVersion();
                SetBroadcastFlags();
                SystemStateGetData();
                GetHardwareInfo();
            });
            DontLoseConnectionWorker.Start();
        }
        /// <summary>
        /// Hides UdpClient.Dispose with new, so only calls through a Z21-typed reference send the
        /// log-off; a call through a UdpClient or IDisposable reference runs the base Dispose
        /// alone. A running connection thread is stopped first.
        /// </summary>
        public new void Dispose()
        {
            Disconnect();
            Console.WriteLine("Sending LogOff on Dispose");

            LogOFF();
            Close();
            base.Dispose();
        }
    }
}
