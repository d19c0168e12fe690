#!/usr/bin/env python3
"""Stands in for the SMD3 stepper-motor controller: answers its serial line protocol on
stdin/stdout (devices.sh puts it behind a virtual serial port made by socat).

Usage: smd3_device.py SERIAL

Each command line is MNEMONIC[,arg...]; a mnemonic alone queries, with an argument it sets.
Each reply is one line SSSS,EEEE[,data...]: status and error words in hex (ResponseFlags), then
data. Refusals carry "ERR -n" in the first data field: -1 not at standstill, -2 value outside
the setting's range, -3 unknown command, -6 not possible in this mode, -7 an error flag is set.
Positions count steps; moves run at the VMAX step rate as time passes.
"""
import math
import re
import sys
import time

FIRMWARE = "1.05"
AMBIENT = 25.0
HOME_DISTANCE = 1000        # the home switch lies this many steps away in the homing direction
PMAX = 2 ** 23 - 1
FREQ_UNIT = 0.7152557373    # microsteps/s per frequency register count
ACCEL_UNIT = 65.48361853    # microsteps/s^2 per acceleration register count
THIGH_CLOCK = 46875.0       # THIGH register = THIGH_CLOCK / THIGH

# States and Errors bits of ResponseFlags
JOYSTICK, LIMIT_NEG, LIMIT_POS, EXT_ENABLE, IDENT = 0x01, 0x02, 0x04, 0x08, 0x10
STANDBY, BAKE, AT_SPEED = 0x40, 0x80, 0x100
EXT_INHIBIT, EMERGENCY_STOP = 0x10, 0x20

# mnemonic: (kind, minimum, maximum, default); kind i = integer, f = decimal, q = decimal whose
# reply carries the requested and the applied value
SETTINGS = {
    "MODE": ("i", 0, 5, 2), "JSMODE": ("i", 0, 1, 0), "EXTEN": ("i", 0, 1, 0),
    "TSEL": ("i", 0, 1, 0), "AUTOJS": ("i", 0, 1, 0), "RES": ("i", 8, 256, 32),
    "IR": ("f", 0, 1.044, 1.044), "IH": ("f", 0, 1.044, 0), "IA": ("f", 0, 1.044, 1.044),
    "IHD": ("f", 0, 327, 0), "PDDEL": ("f", 0, 5570, 0), "BAKET": ("i", 0, 200, 150),
    "F": ("i", 0, 2, 0), "L": ("i", 0, 1, 0), "L+": ("i", 0, 1, 0), "L-": ("i", 0, 1, 0),
    "LP+": ("i", 0, 1, 0), "LP-": ("i", 0, 1, 0), "LSM": ("i", 0, 1, 1),
    "EDGE": ("i", 0, 1, 0), "INTERP": ("i", 0, 1, 0), "TZW": ("f", 0, 2796, 0),
    "THIGH": ("q", 1, 46875, 500), "AMAX": ("q", 0, 65535 * ACCEL_UNIT, 100),
    "DMAX": ("q", 0, 65535 * ACCEL_UNIT, 100), "VSTART": ("q", 0, 15000, 0),
    "VSTOP": ("q", 1, 15000, 10), "VMAX": ("q", 1, 15000, 1000),
}
MODE_NAMES = ["STEP/DIR", "S/D TRIGGERED", "REMOTE", "JOYSTICK", "BAKE", "HOME"]
REMOTE, BAKE_MODE, HOME_MODE = 2, 4, 5
NUMBER = re.compile(r"^[+-]?(\d+(\.\d*)?|\.\d+)([eE][+-]?\d+)?$")


class Refused(Exception):
    """A command the device answers with ERR code and text."""


def text(value):
    """A number as the device writes it: invariant decimal, no trailing zeros."""
    s = ("%.6f" % value).rstrip("0").rstrip(".")
    return "0" if s == "-0" else s


class Device:
    def __init__(self, serial):
        self.serial = serial
        self.settings = {k: v[3] for k, v in SETTINGS.items()}
        self.stored = dict(self.settings)
        self.position = 0.0       # PACT
        self.relative = 0.0       # PREL
        self.ident = 0
        self.errors = 0
        self.direction = 0        # -1, 0 or +1 while moving
        self.target = None        # position where the move ends, None for a velocity run
        self.homing = False
        self.baking = False
        self.temperature = AMBIENT
        self.last = time.monotonic()

    # --- time ---
    def advance(self):
        """Moves the motor and the motor temperature on by the time since the last command."""
        now = time.monotonic()
        dt, self.last = now - self.last, now
        hot = self.settings["BAKET"] if self.baking else AMBIENT
        self.temperature += (hot - self.temperature) * (1 - math.exp(-dt / 30))
        if not self.direction:
            return
        step = self.direction * min(self.speed() * dt, 2 * PMAX)
        end = self.target if self.target is not None else self.direction * PMAX
        if (end - self.position) * self.direction <= abs(step):
            step = end - self.position
            self.direction = 0
        self.position += step
        self.relative += step
        if self.homing and not self.direction:
            self.position = self.relative = 0.0
            self.homing = False

    def speed(self):
        return self.applied("VMAX")

    def applied(self, name):
        """The value the device really uses for a two-value setting, from its register."""
        value, res = self.settings[name], self.settings["RES"]
        if name == "THIGH":
            return THIGH_CLOCK / max(1, int(THIGH_CLOCK / value))
        unit = ACCEL_UNIT if name in ("AMAX", "DMAX") else FREQ_UNIT
        return round(value * res / unit) * unit / res

    def standby(self):
        return not self.direction and not self.baking

    def words(self):
        status = IDENT if self.ident else 0
        if self.standby():
            status |= STANDBY
        if self.direction:
            status |= AT_SPEED
        if self.baking:
            status |= BAKE
        # The external enable pin is not wired, so requiring it inhibits the motor.
        errors = self.errors | (EXT_INHIBIT if self.settings["EXTEN"] else 0)
        return status, errors

    # --- commands ---
    def handle(self, line):
        self.advance()
        fields = line.strip().split(",")
        name, args = fields[0].upper(), fields[1:]
        try:
            data = self.command(name, args)
        except Refused as refusal:
            data = [str(refusal)]
        status, errors = self.words()
        return ",".join(["%04X" % status, "%04X" % errors] + data)

    def command(self, name, args):
        if name in SETTINGS:
            return self.setting(name, args)
        if name in ("PACT", "PREL"):
            if not args:
                return [text(round(self.position if name == "PACT" else self.relative))]
            value = self.number(args, -PMAX - 1, PMAX, True)
            setattr(self, "position" if name == "PACT" else "relative", float(value))
            return []
        if name == "IDENT":
            if args:
                self.ident = self.number(args, 0, 1, True)
                return []
            return [str(self.ident)]
        if name == "LP":
            value = self.number(args, 0, 1, True)
            self.settings["LP+"] = self.settings["LP-"] = value
            return []
        if name in ("SER", "FW", "TMOT", "VACT") and not args:
            return [{"SER": self.serial, "FW": FIRMWARE, "TMOT": text(self.temperature),
                     "VACT": text(self.direction * self.speed())}[name]]
        if name in ("STOP", "SSTOP", "ESTOP"):
            self.direction, self.target, self.homing, self.baking = 0, None, False, False
            if name == "ESTOP":
                self.errors |= EMERGENCY_STOP
            return []
        if name == "CLR":
            self.errors = 0
            return []
        if name in ("STORE", "LOAD", "LOADFD"):
            if name == "STORE":
                self.stored = dict(self.settings)
                return []
            self.need_standby()
            self.settings = dict(self.stored if name == "LOAD" else
                                 {k: v[3] for k, v in SETTINGS.items()})
            return []
        if name in ("RUNA", "RUNR", "RUNV", "RUNH", "RUNB"):
            return self.move(name, args)
        raise Refused("ERR -3 unknown command")

    def setting(self, name, args):
        kind, low, high, _ = SETTINGS[name]
        if not args:
            value = self.settings[name]
            if kind == "q":
                return [text(value), text(self.applied(name))]
            if name == "MODE":
                return ["%d(%s)" % (value, MODE_NAMES[value])]
            return [text(value)]
        value = self.number(args, low, high, kind == "i")
        if name == "RES" and value not in (8, 16, 32, 64, 128, 256):
            raise Refused("ERR -2 value out of range")
        if name in ("MODE", "RES", "JSMODE"):
            self.need_standby()
        self.settings[name] = value
        if kind == "q":
            return [text(value), text(self.applied(name))]
        return []

    def move(self, name, args):
        if self.words()[1]:
            raise Refused("ERR -7 not possible while an error is set")
        mode = {"RUNB": BAKE_MODE, "RUNH": HOME_MODE}.get(name, REMOTE)
        if self.settings["MODE"] != mode:
            raise Refused("ERR -6 not possible in this mode")
        if name == "RUNB":
            self.baking = True
            return []
        if name in ("RUNV", "RUNH"):
            if args != ["+"] and args != ["-"]:
                raise Refused("ERR -2 direction must be + or -")
            self.direction = 1 if args[0] == "+" else -1
            self.homing = name == "RUNH"
            self.target = self.position + self.direction * HOME_DISTANCE if self.homing else None
            return []
        value = self.number(args, -PMAX, PMAX, True)
        target = value if name == "RUNA" else round(self.position) + value
        if abs(target) > PMAX:
            raise Refused("ERR -2 value out of range")
        self.target, self.homing = float(target), False
        self.direction = (target > self.position) - (target < self.position)
        return []

    def need_standby(self):
        if not self.standby():
            raise Refused("ERR -1 stop motor first")

    @staticmethod
    def number(args, low, high, integer):
        """The single argument as a number inside low..high, or a refusal with ERR -2."""
        if len(args) != 1 or not NUMBER.match(args[0]):
            raise Refused("ERR -2 invalid value")
        value = float(args[0])
        if integer:
            if value != int(value):
                raise Refused("ERR -2 invalid value")
            value = int(value)
        if not low <= value <= high:
            raise Refused("ERR -2 value out of range")
        return value


def main():
    device = Device(sys.argv[1] if len(sys.argv) > 1 else "00000-000")
    for raw in sys.stdin.buffer:
        line = raw.decode("ascii", "replace").strip()
        if line:
            sys.stdout.write(device.handle(line) + "\r\n")
            sys.stdout.flush()


if __name__ == "__main__":
    main()
