/*
 * Frame building blocks used by the Z21 client: LAN headers, X-bus headers, bit positions and
 * masks, speed-step bytes, and Z21SendData, which lays a frame out as data length (2 bytes,
 * little endian), LAN header (2 bytes, little endian) and the payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyveDex.ModelRail.Z21
{
    /// <summary>
    /// LAN header of a frame.
    /// </summary>
    public enum Z21Header : ushort
    {
        LAN_GET_SERIAL_NUMBER = 0x10,
        LAN_GET_HWINFO = 0x1A,
        LAN_LOGOFF = 0x30,
        LAN_X = 0x40,
        LAN_SET_BROADCASTFLAGS = 0x50,
        LAN_SYSTEMSTATE_DATACHANGED = 0x84,
        LAN_SYSTEM_STATE_GETDATA = 0x85
    }

    /// <summary>
    /// X-bus header of a LAN_X frame; values above 0xFF are sent as two bytes (header, DB0).
    /// </summary>
    public enum Z21XHeader : ushort
    {
        LAN_X_GET_VERSION = 0x2121,
        LAN_X_GET_STATUS = 0x2124,
        LAN_X_STATUS_CHANGED = 0x2124,
        LAN_X_SET_TRACK_POWER_OFF = 0x2180,
        LAN_X_SET_TRACK_POWER_ON = 0x2181,
        LAN_X_SET_STOP = 0x80,
        LAN_X_GET_FIRMWARE_VERSION = 0xF1,
        LAN_X_GET_LOCO_INFO = 0xE3F0,
        LAN_X_SET_LOCO_DRIVE = 0xE413,
        LAN_X_SET_TURNOUT = 0x53,
        LAN_X_TURNOUT_INFO = 0x43,
        LAN_X_BC_TRACK_POWER = 0x61,
        LAN_X_STATUS = 0x62,
        LAN_X_VERSION = 0x63,
        LAN_X_BC_STOPPED = 0x81,
        LAN_X_LOCO_INFO = 0xEF,
        LAN_X_FIRMWARE_VERSION = 0xF3
    }

    /// <summary>
    /// Bit positions, masks and fixed bytes of X-bus frames.
    /// </summary>
    public static class Z21Traits
    {
        public const byte X_HEADER = 0xC0;
        public const byte X_DB0 = 0x0A;
        public const byte X_BUSY_MASK = 0x3F;
        public const byte X_Q1_LOC = 5;
        public const byte X_ON_PORT_LOC = 3;
        public const byte X_N_POSITION_LOC = 0;
        public const byte X_AKTIVIEREN = 1;
        public const byte X_DE_AKTIVIEREN = 0;
        public const byte X_NICHT_AKTIVIEREN = 1;

        /// <summary>
        /// Exclusive or of all bytes, the checksum of an X-bus frame.
        /// </summary>
        public static byte Xor(params byte[] values)
        {
            byte result = 0;
            foreach (byte value in values)
                result ^= value;
            return result;
        }
    }

    /// <summary>
    /// Speed step byte DB3 of LAN_X_SET_LOCO_DRIVE: direction bit 7 and speed.
    /// </summary>
    public static class SpeedStepDB3
    {
        public const byte ZDB3_0 = 0x00;
        public const byte ZDB3_1 = 0x01;
        public const byte ZDB3_18 = 0x92;
    }

    /// <summary>
    /// One frame to send.
    /// </summary>
    public class Z21SendData
    {
        /// <summary>
        /// Complete frame bytes.
        /// </summary>
        public byte[] Data { get; }

        public Z21SendData(Z21Header header) => Data = Build(header, new byte[0]);

        public Z21SendData(Z21Header header, int value) => Data = Build(header, BitConverter.GetBytes(value));

        public Z21SendData(Z21Header header, Z21XHeader xHeader, params byte[] values) => Data = Build(header, XBytes(xHeader, values));

        /// <summary>
        /// The leading byte is DB0 (an accessory address high byte) after a one-byte X-header; a
        /// two-byte X-header already carries its DB0, so there the leading byte is not sent.
        /// </summary>
        public Z21SendData(byte tag, Z21Header header, Z21XHeader xHeader, params byte[] values) : this(header, xHeader, (ushort)xHeader > 0xFF ? values : values.Prepend(tag).ToArray()) { }

        public Z21SendData(byte tag, byte subTag, Z21Header header, params byte[] values) => Data = Build(header, new byte[0]);

        private static byte[] XBytes(Z21XHeader xHeader, byte[] values)
        {
            var bytes = new List<byte>();
            if ((ushort)xHeader > 0xFF)
                bytes.Add((byte)((ushort)xHeader >> 8));
            bytes.Add((byte)xHeader);
            bytes.AddRange(values);
            return bytes.ToArray();
        }

        private static byte[] Build(Z21Header header, byte[] payload)
        {
            var frame = new byte[4 + payload.Length];
            BitConverter.GetBytes((ushort)frame.Length).CopyTo(frame, 0);
            BitConverter.GetBytes((ushort)header).CopyTo(frame, 2);
            payload.CopyTo(frame, 4);
            return frame;
        }
    }
}
