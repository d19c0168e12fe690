/*
 * Lists the choices available for the controller's settings, and tags each member with a
 * Description attribute that holds its display text. The parameter classes below use these enums
 * as their value types, for example Mode, Res, Polarity and Edge.
 */
using System.ComponentModel;

namespace Valberio.Equipment.SMD3_1
{
    public enum Tsel
    {
        [Description("Thermocouple")]
        Thermocouple,
        [Description("RTD")]
        RTD
    }

    /// <summary>
    /// Members take implicit values in declaration order, so StepDir is 0 and Home is 5.
    /// </summary>
    public enum Mode
    {
        [Description("Step and direction")]
        StepDir,
        [Description("S/D triggered velocity")]
        StepDirTrigg,
        [Description("USB remote control")]
        Remote,
        [Description("Joystick")]
        Joystick,
        [Description("Bake")]
        Bake,
        [Description("Home")]
        Home
    }

    /// <summary>
    /// Unlike the other enums, each member's value equals its microstep count, e.g.
    /// (int)Res.MicroStep64 is 64. The values are not contiguous, so casting 0 or 1 gives no named
    /// member.
    /// </summary>
    public enum Res
    {
        [Description("8")]
        MicroStep8 = 8,
        [Description("16")]
        MicroStep16 = 16,
        [Description("32")]
        MicroStep32 = 32,
        [Description("64")]
        MicroStep64 = 64,
        [Description("128")]
        MicroStep128 = 128,
        [Description("256")]
        MicroStep256 = 256,
    }

    public enum StopMode
    {
        [Description("Hard")]
        HardStop,
        [Description("Soft")]
        SoftStop
    }

    public enum Jsmode
    {
        [Description("Single step")]
        SingleStep,
        [Description("Continuous")]
        Continuous
    }

    public enum Freewheel
    {
        [Description("Normal")]
        NormalOperation,
        [Description("Freewheel")]
        Freewheel,
        [Description("Phase shorted")]
        CoilShortedLS
    }

    public enum Interp
    {
        [Description("Normal")]
        Normal,
        [Description("256")]
        Interp256Microstep
    }

    public enum Edge
    {
        [Description("Rising")]
        Rising,
        [Description("Double edge")]
        Both
    }

    public enum Polarity
    {
        [Description("Active high")]
        ActiveHigh,
        [Description("Active low")]
        ActiveLow
    }
}
