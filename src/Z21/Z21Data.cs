/*
 * Plain data objects carry command-station details through the program: hardware type with
 * firmware number, XBus version with station type, firmware version as numbers plus text,
 * locomotive drive state, central fault and power flags, measured system values, and an accessory
 * port switch request. They have no behaviour beyond constructors and field initialisers, and
 * every field is public and writable, so any caller may change them after creation.
 * SystemStateData builds its own CentralStateData in its constructor. LokInfoData and ZubehoerData
 * have no constructor, so their address and port fields keep their type defaults until a caller
 * sets them.
 *
 * Each object in the order below:
 * Hardware type and firmware version delivered through OnGetHardwareInfo.
 * XBusVersion number and station type from a version reply.
 * Firmware version as major and minor numbers plus a text form.
 * Locomotive address, busy flag, direction and speed step for loco requests and replies.
 * Central state flags such as emergency stop, track voltage off, short circuits, high temperature
 * and lost power.
 * System readings: main, programming and filtered currents, temperature, supply and VCC voltages,
 * plus the central state flags.
 * Input to SendAccessoryCmd: address, output port, milliseconds between frames, Q1 bit.
 */
namespace SyveDex.ModelRail.Z21
{
    /// <summary>
    /// Data structure denoting Z21 Hardware-Type and Firmware-Version
    /// </summary>
    public class HardwareInfo
    {
        /// <summary>
        /// Hardware Typ (z21, Z21XL, SmartRail....)
        /// </summary>
        public HardwareTyp Hardware;
        /// <summary>
        /// Firmware-Version
        /// </summary>
        public int FirmwareVersion;

        /// <summary>
        /// Create instance of HardwareInfo
        /// </summary>
        /// <param name="hardware">Hardware-Typ</param>
        /// <param name="firmware">Firmware-Version</param>
        public HardwareInfo(HardwareTyp hardware, int firmware)
        {
            // Both values are stored exactly as passed, with no range or enum check, so an
            // unexpected firmware number or an undefined HardwareTyp value is kept unchanged.
            Hardware = hardware;
            FirmwareVersion = firmware;
        }
    }

    /// <summary>
    /// Version of Hardware and XBus
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// XBus Version
        /// </summary>
        public int XBusVersion;
        /// <summary>
        /// Hardware Type of can station
        /// </summary>
        public VersionTyp Version;

        /// <summary>
        /// Create VersionInfo instance
        /// </summary>
        /// <param name="xBusVersion">XBus Version</param>
        /// <param name="version">Hardware Type of can station</param>
        public VersionInfo (int xBusVersion, VersionTyp version)
        {
            // As with HardwareInfo, the values are copied in as given with no validation, so an
            // undefined VersionTyp value passes through untouched.
            XBusVersion = xBusVersion;
            Version = version;
        }
    }

    /// <summary>
    /// Firmware Version
    /// </summary>
    public class FirmwareVersionInfo
    {
        /// <summary>
        /// Major version number
        /// </summary>
        public int Major;
        /// <summary>
        /// Minor version number
        /// </summary>
        public int Minor;
        /// <summary>
        /// Version as text, major and minor in hexadecimal separated by a dot
        /// </summary>
        public string Firmware;

        /// <summary>
        /// Create a new Instance of FirmwareVersionInfo
        /// </summary>
        public FirmwareVersionInfo(int major, int minor)
        {
            // Major and Minor stay plain integers for numeric comparison, while Firmware is
            // derived from them only here; changing Major or Minor later does not update the text.
            Major = major;
            Minor = minor;
            // Each part is formatted as uppercase hexadecimal without zero padding, so major 1 and
            // minor 0x42 (66) give "1.42", and minor 5 gives "1.5"; a negative part prints as its
            // 32-bit two's complement, so -1 becomes "FFFFFFFF".
            Firmware = major.ToString("X") + "." + minor.ToString("X");
        }
    }

    /// <summary>
    /// Data object for sending InfoLoco-Data
    /// 
    /// <see cref="RequestLocoInfo"/> <see cref="SetLocoDrive"/> <seealso cref="SetLocoFunction"/>
    /// </summary>
    public class LokInfoData
    {
        /// <summary>
        /// Address of locomotive
        /// </summary>
        public LokAdresse Adresse;
        /// <summary>
        /// Locomotive is occupied/used by another program
        /// </summary>
        public bool Besetzt;
        /// <summary>
        /// Direction of the movement
        /// </summary>
        public RichtungsAngabe Richtung;
        /// <summary>
        /// current movement level
        /// </summary>
        public byte Fahrstufe;
    }

    /// <summary>
    /// Data object for the state of the central unit,  sent if a change occurs
    /// </summary>
    public class CentralStateData
    {
        /// <summary>
        /// The emergency stop switch is pressed/activated
        /// </summary>
        public bool EmergencyStop = true;
        /// <summary>
        /// The track voltage has been switched off
        /// </summary>
        public bool TrackVoltageOff = true;
        /// <summary>
        /// A short circuit has been detected
        /// </summary>
        public bool ShortCircuit = true;
        /// <summary>
        /// Programming mode is active
        /// </summary>
        public bool ProgrammingModeActive = true;
        /// <summary>
        /// The internal temperature of the Z21 has reached a critical value, shutdown is called for
        /// </summary>
        public bool HighTemperature = true;
        /// <summary>
        /// The input voltage is outside valid parameters
        /// </summary>
        public bool PowerLost = true;
        /// <summary>
        /// Short circuit on the external booster/amplifier
        /// </summary>
        public bool ShortCircuitExternal = true;
        /// <summary>
        /// Short circuit detected by the internal booster/amplifier
        /// </summary>
        public bool ShortCircuitInternal = true;

    }

    /// <summary>
    /// Data object for the system state<see cref="RequestStatus"/>
    /// </summary>
    public class SystemStateData
    {
        /// <summary>
        /// Current state of the central unit
        /// </summary>
        public CentralStateData CentralState;
        /// <summary>
        /// Track current in milliamperes, -1 if unknown
        /// </summary>
        public int MainCurrent = -1;
        /// <summary>
        /// Current in the programming track in milliamperes, -1 if unknown
        /// </summary>
        public int ProgCurrent = -1;
        /// <summary>
        /// The filtered current consumption in milliamperes, -1 if unknown
        /// </summary>
        public int FilteredMainCurrent = -1;
        /// <summary>
        /// Temperature of the Z21 in °C, -1 if unknown
        /// </summary>
        public int Temperature = -1;
        /// <summary>
        /// The input voltage in mV, -1 if unknown
        /// </summary>
        public int SupplyVoltage = -1;
        /// <summary>
        /// The internal voltage inside the Z21 in mV, -1 if unknown
        /// </summary>
        public int VCCVoltage = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemStateData()
        {
            // Creating the central state here means a new SystemStateData never starts with a null
            // CentralState; all its flags begin true, so a fresh object reports stop, voltage off
            // and every fault until a caller overwrites them.
            CentralState = new CentralStateData();
        }
    }

    /// <summary>
    /// Accessory decoder
    /// </summary>
    public class ZubehoerData
    {
        /// <summary>
        /// Address of the decoder for direct DCC command generation (according to the number of main track or service track)
        /// </summary>
        public ZubehoerAdresse Adresse;
        /// <summary>
        /// Port/connectin of the decoder to be switched
        /// </summary>
        public ZubehoerPort Port;
        /// <summary>
        /// Status of the port
        /// </summary>
        public bool Q1;
        /// <summary>
        /// Time in ms how long the Port/connection is switched on 
        /// (55 = only short on switched, 0 = infinity on, 
        /// -1 = Off (debug, do not use), -2 = On (debug, do not use))
        /// </summary>
        public int Delay = 100;

    }
}
