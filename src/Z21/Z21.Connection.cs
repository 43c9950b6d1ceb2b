/*
 * Connection half of the Z21 client: the connection worker, Send, and the receive loop that parses
 * each reply frame and raises the matching event.
 */
using System;
using System.Net;
using System.Threading;

namespace SyveDex.ModelRail.Z21
{
    public partial class Z21
    {
        /// <summary>
        /// Highest accessory address the command station switches.
        /// </summary>
        public static int MaxAccessories = 2048;

        private Thread DontLoseConnectionWorker;
        /// <summary>
        /// Runs the receive loop started by StartReceiving.
        /// </summary>
        private Thread ReceiveWorker;

        public Z21() : base(0)
        {
        }

        /// <summary>
        /// Sends one frame to the connected command station.
        /// </summary>
        public void Send(Z21SendData data)
        {
            // When there is no connected client the frame is dropped without an error.
            if (Client is null || !Client.Connected)
                return;
            Send(data.Data, data.Data.Length);
        }

        private void StartReceiving()
        {
            // The address and port are copied from Globals each time receiving starts.
            LanAdresse = Globals.Url;
            LanPort = Globals.Port;
            // As a background thread it does not keep the process alive on exit.
            ReceiveWorker = new Thread(() =>
            {
                // A placeholder endpoint that Receive overwrites with the sender of each datagram.
                IPEndPoint remote = new(IPAddress.Any, 0);
                try
                {
                    // The loop ends only through an exception, which is swallowed, so a socket
                    // failure stops all further events without notice.
                    while (true)
                        Dispatch(Receive(ref remote));
                }
                catch (Exception) { }
            }) { IsBackground = true };
            ReceiveWorker.Start();
        }

        /// <summary>
        /// Raises the events for every frame held in one datagram.
        /// </summary>
        public void Dispatch(byte[] received)
        {
            // Listeners get the raw datagram before any parsing, even when its frames turn out
            // malformed.
            OnReceive?.Invoke(this, new DataEventArgs { Received = received });
            // Frames lie back to back, each starting with a 16-bit length and a 16-bit header,
            // read in machine byte order. A 14-byte datagram holding frames of 8 and 6 bytes is
            // cut at 0 and 8 and stops at 14.
            for (int pos = 0; pos + 4 <= received.Length;)
            {
                int length = BitConverter.ToUInt16(received, pos);
                // A length under 4, including 0, would stall or misread, and a length past the end
                // would overrun. Either stops parsing the rest, while frames already dispatched
                // stay raised.
                if (length < 4 || pos + length > received.Length)
                    return;
                byte[] frame = new byte[length];
                Array.Copy(received, pos, frame, 0, length);
                DispatchFrame(frame);
                pos += length;
            }
        }

        private void DispatchFrame(byte[] frame)
        {
            // The header sits in bytes 2 and 3. Unlisted headers, and frames too short for their
            // case's when guard, raise nothing.
            switch ((Z21Header)BitConverter.ToUInt16(frame, 2))
            {
                case Z21Header.LAN_GET_SERIAL_NUMBER when frame.Length >= 8:
                    OnGetSerialNumber?.Invoke(this, new GetSerialNumberEventArgs { SerialNumber = BitConverter.ToInt32(frame, 4) });
                    break;
                case Z21Header.LAN_GET_HWINFO when frame.Length >= 12:
                    // Bytes 4 to 7 hold the hardware code and bytes 8 to 11 the firmware number.
                    OnGetHardwareInfo?.Invoke(this, new HardwareInfoEventArgs { Data = new HardwareInfo(Hardware(BitConverter.ToInt32(frame, 4)), BitConverter.ToInt32(frame, 8)) });
                    break;
                // Seventeen bytes reach the status byte at 16. Currents and temperature are read
                // as signed and voltages as unsigned, and the extended byte at 17 counts as 0 when
                // absent.
                case Z21Header.LAN_SYSTEMSTATE_DATACHANGED when frame.Length >= 17:
                    var state = new SystemStateData
                    {
                        MainCurrent = BitConverter.ToInt16(frame, 4),
                        ProgCurrent = BitConverter.ToInt16(frame, 6),
                        FilteredMainCurrent = BitConverter.ToInt16(frame, 8),
                        Temperature = BitConverter.ToInt16(frame, 10),
                        SupplyVoltage = BitConverter.ToUInt16(frame, 12),
                        VCCVoltage = BitConverter.ToUInt16(frame, 14),
                        CentralState = CentralState(frame[16], frame.Length > 17 ? frame[17] : (byte)0)
                    };
                    OnSystemStateDataChanged?.Invoke(this, new SystemStateEventArgs { Data = state });
                    break;
                // Byte 4 holds the X-header, so at least 5 bytes are needed.
                case Z21Header.LAN_X when frame.Length >= 5:
                    DispatchX(frame);
                    break;
            }
        }

        private void DispatchX(byte[] frame)
        {
            // A frame without byte 5 reads db0 as 0, so a bare track-power frame counts as power
            // off.
            byte db0 = frame.Length > 5 ? frame[5] : (byte)0;
            switch ((Z21XHeader)frame[4])
            {
                // Power on and off raise both the specific event and OnTrackPower. db0 values
                // other than 0x00, 0x01, 0x02 and 0x08 raise nothing.
                case Z21XHeader.LAN_X_BC_TRACK_POWER:
                    if (db0 == 0x00)
                    {
                        OnTrackPowerOFF?.Invoke(this, EventArgs.Empty);
                        OnTrackPower?.Invoke(this, new TrackPowerEventArgs { TrackPowerOn = false });
                    }
                    else if (db0 == 0x01)
                    {
                        OnTrackPowerON?.Invoke(this, EventArgs.Empty);
                        OnTrackPower?.Invoke(this, new TrackPowerEventArgs { TrackPowerOn = true });
                    }
                    else if (db0 == 0x02)
                        OnProgrammingMode?.Invoke(this, EventArgs.Empty);
                    else if (db0 == 0x08)
                        OnTrackShortCircuit?.Invoke(this, EventArgs.Empty);
                    break;
                case Z21XHeader.LAN_X_STATUS when frame.Length >= 7:
                    // Only the basic status byte at 6 is passed, so the extended flags read as no
                    // fault.
                    OnStatusChanged?.Invoke(this, new StateEventArgs { Data = CentralState(frame[6]) });
                    break;
                case Z21XHeader.LAN_X_VERSION when frame.Length >= 8:
                    // Byte 6 is the XBus version, and byte 7 picks the station type: 0x12 gives
                    // Z21, 0x13 gives z21, anything else gives Other.
                    OnGetVersion?.Invoke(this, new VersionInfoEventArgs { Data = new VersionInfo(frame[6], frame[7] == 0x12 ? VersionTyp.Z21 : frame[7] == 0x13 ? VersionTyp.z21 : VersionTyp.Other) });
                    break;
                case Z21XHeader.LAN_X_BC_STOPPED:
                    OnStopped?.Invoke(this, EventArgs.Empty);
                    break;
                case Z21XHeader.LAN_X_FIRMWARE_VERSION when frame.Length >= 8:
                    // Bytes 6 and 7 become major and minor, which FirmwareVersionInfo formats as
                    // hexadecimal text.
                    OnGetFirmwareVersion?.Invoke(this, new FirmwareVersionInfoEventArgs { Data = new FirmwareVersionInfo(frame[6], frame[7]) });
                    break;
                // The address joins the masked byte 5 with byte 6, so masked 0x12 and 0x34 give
                // 0x1234. Bit 0x08 of byte 7 is the busy flag. Byte 8 holds the direction in its
                // top bit and the speed step in the low seven bits, so 0x85 is forward, step 5.
                case Z21XHeader.LAN_X_LOCO_INFO when frame.Length >= 9:
                    var loco = new LokInfoData
                    {
                        Adresse = new LokAdresse { Value = ((frame[5] & Z21Traits.X_BUSY_MASK) << 8) | frame[6], ValueBytes = new ValueBytesStruct { Adr_MSB = (byte)(frame[5] & Z21Traits.X_BUSY_MASK), Adr_LSB = frame[6] } },
                        Besetzt = (frame[7] & 0x08) != 0,
                        Richtung = (frame[8] & 0x80) != 0 ? RichtungsAngabe.Forward : RichtungsAngabe.Backward,
                        Fahrstufe = (byte)(frame[8] & 0x7F)
                    };
                    OnGetLocoInfo?.Invoke(this, new GetLocoInfoEventArgs { Data = loco });
                    break;
                case Z21XHeader.LAN_X_TURNOUT_INFO when frame.Length >= 8:
                    // Bytes 5 and 6 form the address high byte first, so 0x00 0x2A is 42.
                    var data = new ZubehoerData { Adresse = new ZubehoerAdresse { Value = (ushort)((frame[5] << 8) | frame[6]) } };
                    // SendAccessoryCmd sends output bit 1 ^ port, so output 1 (state 1) is Green and output 2 Red.
                    ZubehoerState switched = (frame[7] & 0x03) switch { 0 => ZubehoerState.NotSwitched, 1 => ZubehoerState.Green, 2 => ZubehoerState.Red, _ => ZubehoerState.Error };
                    // Only a Green state maps to the Green port; NotSwitched, Red and Error all
                    // set the Red port.
                    data.Port = switched == ZubehoerState.Green ? ZubehoerPort.Green : ZubehoerPort.Red;
                    // The event carries the raw frame together with the decoded address and state.
                    OnTrackOut?.Invoke(this, new TrackoutEventArgs { Received = frame, Data = data, State = switched });
                    break;
            }
        }

        /// <summary>
        /// Status byte and extended status byte; a frame without the extended byte reports no fault there.
        /// </summary>
        private static CentralStateData CentralState(byte flags, byte extended = 0) => new()
        {
            EmergencyStop = (flags & 0x01) != 0,
            TrackVoltageOff = (flags & 0x02) != 0,
            ShortCircuit = (flags & 0x04) != 0,
            ProgrammingModeActive = (flags & 0x20) != 0,
            HighTemperature = (extended & 0x01) != 0,
            PowerLost = (extended & 0x02) != 0,
            ShortCircuitExternal = (extended & 0x04) != 0,
            ShortCircuitInternal = (extended & 0x08) != 0
        };

        /// <summary>
        /// The station's hardware codes 0x200 to 0x203 in the order of HardwareTyp; any other is None.
        /// </summary>
        private static HardwareTyp Hardware(int code) => code >= 0x200 && code <= 0x203 ? (HardwareTyp)(code - 0x200) : HardwareTyp.None;
    }
}
