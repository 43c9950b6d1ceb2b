/*
 * Checks how the Z21 client lays out outgoing frames and parses replies, without a command
 * station. The first test compares built frames with expected bytes. The second feeds raw
 * datagrams to Dispatch and records which events fire, in order.
 */
using NUnit.Framework;
using SyveDex.ModelRail.Z21;
using System.Collections.Generic;

namespace SyveDex.ModelRail.Tests
{
    /// <summary>
    /// Frame layout and reply parsing of the Z21 client, without a command station.
    /// </summary>
    public class FrameTests
    {
        [Test]
        public void FramesCarryLengthHeaderXHeaderAndData()
        {
            Assert.That(Z21Traits.Xor(0x21, 0x81), Is.EqualTo(0xA0));
            // The expected frame is a little-endian length of 7, header 0x40, the two X-header
            // bytes, then 0xA0, which the line above shows is 0x21 XOR 0x81.
            Assert.That(new Z21SendData(Z21Header.LAN_X, Z21XHeader.LAN_X_SET_TRACK_POWER_ON, 0xA0).Data, Is.EqualTo(new byte[] { 7, 0, 0x40, 0, 0x21, 0x81, 0xA0 }));
            // The 32-bit flags 0x01020304 follow the length 8 and header 0x50, written low byte
            // first as 4, 3, 2, 1.
            Assert.That(new Z21SendData(Z21Header.LAN_SET_BROADCASTFLAGS, 0x01020304).Data, Is.EqualTo(new byte[] { 8, 0, 0x50, 0, 4, 3, 2, 1 }));
        }

        [Test]
        public void OneDatagramRaisesEachFrameAndStopsAtATruncatedOne()
        {
            Z21.Z21 client = new();
            List<string> raised = new();
            client.OnTrackPower += (s, e) => raised.Add("power " + e.TrackPowerOn);
            client.OnTrackOut += (s, e) => raised.Add("accessory " + e.Data.Adresse.Value + " " + e.State);
            client.OnGetSerialNumber += (s, e) => raised.Add("serial " + e.SerialNumber);
            // The datagram holds three frames: a 7-byte power frame, a 9-byte accessory frame
            // whose bytes 0x01, 0x02 read as 258, and an 8-byte frame with only 5 bytes present,
            // which raises no serial event.
            client.Dispatch(new byte[] { 7, 0, 0x40, 0, 0x61, 0x01, 0x60, 9, 0, 0x40, 0, 0x43, 0x01, 0x02, 0x02, 0x40, 8, 0, 0x10, 0, 1 });
            Assert.That(raised, Is.EqualTo(new[] { "power True", "accessory 258 Red" }));
            // Address bytes 0x00, 0x07 give 7, and this state byte gives Error.
            client.Dispatch(new byte[] { 9, 0, 0x40, 0, 0x43, 0x00, 0x07, 0x03, 0x44 });
            Assert.That(raised[2], Is.EqualTo("accessory 7 Error"));
            client.Close();
        }
    }
}
