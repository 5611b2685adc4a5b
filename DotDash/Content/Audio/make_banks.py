#!/usr/bin/env python3
"""Generate the game's placeholder XACT audio files (silent sounds).

Writes these three files into the folder that holds this script:

    ZC2_XACT.xgs         global settings: the categories Global, Default, Music and
                         SoundEffects, plus the standard XACT variables
    DD1 Sound Bank.xsb   one cue for every name the game plays (see CUES below)
    DD1 Wave Bank.xwb    an in-memory wave bank of short silent 16-bit mono PCM waves

Run it from anywhere:

    python3 DotDash/Content/Audio/make_banks.py

It uses only the Python 3 standard library. The output is deterministic: timestamps
and CRCs are written as 0, so running it twice gives identical bytes.

The layout follows what MonoGame's XACT readers read (Microsoft.Xna.Framework.Audio
AudioEngine, AudioCategory, SoundBank, XactSound, XactClip and WaveBank), in the
plainest form they accept:
  * every cue is a "simple" cue (no variation tables, no transitions);
  * effect cues point to a simple sound that plays one wave once;
  * music cues point to a complex sound with one clip and one Play Wave event whose
    loop count is 255 (infinite). MonoGame only loops a wave that is played from a
    clip event; a simple sound always plays its wave once;
  * no RPC curves, DSP presets, name hash tables or entry names. MonoGame skips
    the fields that point to those, and the script writes 0xFFFFFFFF in them.
MonoGame does not check the CRC or timestamp fields. The real XACT runtime may
reject these files; they are meant only for MonoGame.

To add a cue, add a row to CUES, run the script again, and commit the three
regenerated files.
"""

import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))

XGS_NAME = "ZC2_XACT.xgs"
XSB_NAME = "DD1 Sound Bank.xsb"
XWB_NAME = "DD1 Wave Bank.xwb"

SOUND_BANK_NAME = "DD1 Sound Bank"
WAVE_BANK_NAME = "DD1 Wave Bank"  # the sound bank finds the wave bank by this name

NONE = 0xFFFFFFFF  # "no such table" offset

# ---------------------------------------------------------------------------
# Content
# ---------------------------------------------------------------------------

# Categories: (name, parent index or None, background music?).
# The list index is the category index that sounds refer to.
CATEGORIES = [
    ("Global", None, False),        # 0
    ("Default", 0, False),          # 1
    ("Music", 0, True),             # 2
    ("SoundEffects", 0, False),     # 3
]
CAT = {name: i for i, (name, _, _) in enumerate(CATEGORIES)}

# Variables: (name, flags, initial, minimum, maximum).
# Flag bits as MonoGame's RpcVariable reads them: 0x1 public, 0x2 read-only,
# 0x4 per-cue-instance (clear = global), 0x8 reserved.
# MonoGame's Cue.Apply3D looks up the cue variables "Distance" and
# "OrientationAngle", so they must exist for 3D cues; the game does not use 3D
# audio, but the usual XACT set is kept so that call would work.
VARIABLES = [
    ("SpeedOfSound", 0x1 | 0x8, 343.5, 0.0, 1000000.0),
    ("ReleaseTime", 0x1 | 0x2 | 0x4 | 0x8, 0.0, 0.0, 15000.0),
    ("AttackTime", 0x1 | 0x2 | 0x4 | 0x8, 0.0, 0.0, 15000.0),
    ("NumCueInstances", 0x1 | 0x2 | 0x4 | 0x8, 0.0, 0.0, 1024.0),
    ("Distance", 0x1 | 0x4 | 0x8, 0.0, 0.0, 1000000.0),
    ("DopplerPitchScalar", 0x1 | 0x4 | 0x8, 1.0, 0.0, 4.0),
    ("OrientationAngle", 0x1 | 0x4 | 0x8, 0.0, -180.0, 180.0),
]

# Waves in the wave bank: (name, seconds). All silent.
SAMPLE_RATE = 22050
WAVES = [
    ("silence_effect", 0.2),   # 0: shared by every effect cue
    ("silence_music", 0.5),    # 1: shared by every music cue (looped)
]
WAVE = {name: i for i, (name, _) in enumerate(WAVES)}

# Cues: (cue name, category, loop forever?, wave name).
# These are every name the game passes to SoundBank.GetCue / PlayCue.
CUES = [
    ("AcceptEffect", "SoundEffects", False, "silence_effect"),
    ("BackEffect", "SoundEffects", False, "silence_effect"),
    ("Menu", "SoundEffects", False, "silence_effect"),
    ("AwardEffect", "SoundEffects", False, "silence_effect"),
    ("TopScoreEffect", "SoundEffects", False, "silence_effect"),
    ("ElementEffect", "SoundEffects", False, "silence_effect"),
    ("ElementWEffect", "SoundEffects", False, "silence_effect"),
    ("FadingEffect", "SoundEffects", False, "silence_effect"),
    ("PortalEffect", "SoundEffects", False, "silence_effect"),
    ("BoostEffect", "SoundEffects", False, "silence_effect"),
    ("Death", "SoundEffects", False, "silence_effect"),
    ("MatrixEffect", "SoundEffects", False, "silence_effect"),
    ("ZoneEffect", "SoundEffects", False, "silence_effect"),
    ("CountdownEffect", "SoundEffects", False, "silence_effect"),
    ("PauseEffect", "SoundEffects", False, "silence_effect"),
    ("MenuMusic", "Music", True, "silence_music"),
    ("GameMusic", "Music", True, "silence_music"),
    ("GameOverMusic", "Music", True, "silence_music"),
]

# Volume byte used for categories, sounds and clips: 0xB4 is 0 dB (gain 1.0)
# in MonoGame's XactHelpers.ParseVolumeFromDecibels.
VOLUME_0DB = 0xB4

TOOL_VERSION = 46
XGS_FORMAT_VERSION = 42  # AudioEngine warns on anything else
XSB_FORMAT_VERSION = 43  # SoundBank warns on anything else
XWB_VERSION = 46         # WaveBank: >= 42 means a header-version field follows
XWB_HEADER_VERSION = 44
PLATFORM = 1

# ---------------------------------------------------------------------------
# Helpers
# ---------------------------------------------------------------------------


def u8(v):
    return struct.pack("<B", v)


def u16(v):
    return struct.pack("<H", v)


def i16(v):
    return struct.pack("<h", v)


def u32(v):
    return struct.pack("<I", v)


def f32(v):
    return struct.pack("<f", v)


def fixed_name(name, size=64):
    raw = name.encode("ascii")
    if len(raw) >= size:
        raise ValueError("name too long: %r" % name)
    return raw + b"\0" * (size - len(raw))


def pad_to(buf, alignment):
    buf.extend(b"\0" * (-len(buf) % alignment))


def common_header(magic, format_version):
    """magic, tool version, format version, crc, last-modified (low, high), platform."""
    return (magic + u16(TOOL_VERSION) + u16(format_version) + u16(0)
            + u32(0) + u32(0) + u8(PLATFORM))


# ---------------------------------------------------------------------------
# Global settings (.xgs), read by AudioEngine(string)
# ---------------------------------------------------------------------------


def build_xgs():
    header_size = 19 + 7 * 2 + 11 * 4

    cats = bytearray()
    for name, parent, background in CATEGORIES:
        cats += u8(0xFF)                     # max instances; 0xFF = no limit
        cats += u16(0) + u16(0)              # fade in / fade out (ms)
        cats += u8(0)                        # crossfade type / instance behaviour
        cats += u16(0xFFFF if parent is None else parent)  # parent (ignored)
        cats += u8(VOLUME_0DB)               # volume
        cats += u8((0x1 if background else 0) | 0x2)  # background music, public

    variables = bytearray()
    for name, flags, init, lo, hi in VARIABLES:
        variables += u8(flags) + f32(init) + f32(lo) + f32(hi)

    cat_names = b"".join(n.encode("ascii") + b"\0" for n, _, _ in CATEGORIES)
    var_names = b"".join(v[0].encode("ascii") + b"\0" for v in VARIABLES)

    cats_offset = header_size
    vars_offset = cats_offset + len(cats)
    cat_names_offset = vars_offset + len(variables)
    var_names_offset = cat_names_offset + len(cat_names)

    out = bytearray(common_header(b"XGSF", XGS_FORMAT_VERSION))
    out += u16(len(CATEGORIES)) + u16(len(VARIABLES))
    out += u16(0) + u16(0)                   # unknown
    out += u16(0) + u16(0) + u16(0)          # RPC curves, DSP presets, DSP parameters
    out += u32(cats_offset) + u32(vars_offset)
    out += u32(NONE) + u32(NONE)             # unknown, category name index
    out += u32(NONE) + u32(NONE)             # unknown, variable name index
    out += u32(cat_names_offset) + u32(var_names_offset)
    out += u32(NONE) + u32(NONE) + u32(NONE)  # RPC curves, DSP presets, DSP parameters
    assert len(out) == header_size
    out += cats + variables + cat_names + var_names
    return bytes(out)


# ---------------------------------------------------------------------------
# Sound bank (.xsb), read by SoundBank(AudioEngine, string)
# ---------------------------------------------------------------------------


def sound_fields(flags, category):
    # flags, category, volume, pitch, priority, entry length (ignored by MonoGame)
    return u8(flags) + u16(category) + u8(VOLUME_0DB) + i16(0) + u8(0)


def simple_sound(category, track):
    # Simple sound (flags bit 0 clear): plays one wave once.
    body = u16(track) + u8(0)               # track index, wave bank index
    return sound_fields(0x00, category) + u16(9 + len(body)) + body


def complex_sound(category, track, clip_events_offset):
    # Complex sound (flags bit 0 set) with one clip whose events sit at
    # clip_events_offset.
    body = u8(1)                            # clip count
    body += u8(VOLUME_0DB) + u32(clip_events_offset)
    body += u16(0) + u16(0)                 # filter flags/Q, filter frequency (off)
    return sound_fields(0x01, category) + u16(9 + len(body)) + body


def looping_play_wave_events(track):
    # One event: id 1 (Play Wave), time stamp 0, loop count 255 (infinite).
    out = u8(1)                             # event count
    out += u32(1 | (0 << 5))                # event id | time stamp (ms) << 5
    out += u16(0)                           # random offset
    out += u8(0)                            # unknown
    out += u8(0)                            # event flags
    out += u16(track) + u8(0)               # track index, wave bank index
    out += u8(255)                          # loop count
    out += u16(0) + u16(0)                  # pan angle, pan arc
    return out


def build_xsb():
    header_size = 19 + 15 + 10 * 4 + 64

    cue_names = b"".join(c[0].encode("ascii") + b"\0" for c in CUES)
    wave_bank_names = fixed_name(WAVE_BANK_NAME)

    # Layout after the header: wave bank names, cue names, simple cue table,
    # clip events, sounds.
    wb_names_offset = header_size
    cue_names_offset = wb_names_offset + len(wave_bank_names)
    simple_cues_offset = cue_names_offset + len(cue_names)
    simple_cue_size = 5
    events_offset = simple_cues_offset + simple_cue_size * len(CUES)

    events = bytearray()
    event_offsets = {}
    for name, cat, loop, wave in CUES:
        if loop:
            event_offsets[name] = events_offset + len(events)
            events += looping_play_wave_events(WAVE[wave])

    sounds_offset = events_offset + len(events)
    sounds = bytearray()
    simple_cues = bytearray()
    for name, cat, loop, wave in CUES:
        offset = sounds_offset + len(sounds)
        if loop:
            sounds += complex_sound(CAT[cat], WAVE[wave], event_offsets[name])
        else:
            sounds += simple_sound(CAT[cat], WAVE[wave])
        simple_cues += u8(0) + u32(offset)  # cue flags, sound offset

    out = bytearray(common_header(b"SDBK", XSB_FORMAT_VERSION))
    out += u16(len(CUES))                   # simple cues
    out += u16(0)                           # complex cues
    out += u16(0)                           # unknown
    out += u16(len(CUES))                   # total cues
    out += u8(1)                            # wave banks
    out += u16(len(CUES))                   # sounds
    out += u16(len(cue_names))              # cue name table length
    out += u16(0)                           # unknown
    out += u32(simple_cues_offset)
    out += u32(NONE)                        # complex cues
    out += u32(cue_names_offset)
    out += u32(NONE)                        # unknown
    out += u32(NONE)                        # variation tables
    out += u32(NONE)                        # unknown
    out += u32(wb_names_offset)
    out += u32(NONE) + u32(NONE)            # cue name hash table, hash values
    out += u32(sounds_offset)
    out += fixed_name(SOUND_BANK_NAME)
    assert len(out) == header_size
    out += wave_bank_names + cue_names + simple_cues + events + sounds
    assert len(out) == sounds_offset + len(sounds)
    return bytes(out)


# ---------------------------------------------------------------------------
# Wave bank (.xwb), read by WaveBank(AudioEngine, string)
# ---------------------------------------------------------------------------


def pcm_format(channels, rate, block_align, bits16=True):
    # MiniWaveFormat: tag (2 bits, 0 = PCM), channels (3), rate (18),
    # block align (8), bits per sample (1, set = 16-bit).
    return (0 | (channels << 2) | (rate << 5) | (block_align << 23)
            | ((1 if bits16 else 0) << 31))


def build_xwb():
    alignment = 4
    channels, block_align = 1, 2
    fmt = pcm_format(channels, SAMPLE_RATE, block_align)

    data = bytearray()
    entries = bytearray()
    for name, seconds in WAVES:
        samples = int(round(SAMPLE_RATE * seconds))
        pad_to(data, alignment)
        offset = len(data)
        length = samples * block_align
        data += b"\0" * length              # silence
        entries += u32(samples << 4)        # flags (low 4 bits) | duration in samples
        entries += u32(fmt)
        entries += u32(offset) + u32(length)  # play region, relative to segment 4
        entries += u32(0) + u32(0)          # loop region start, length (samples)

    header_size = 4 + 4 + 4 + 5 * 8
    bank_data = bytearray()
    bank_data += u32(0)                     # flags: in-memory bank, no entry names
    bank_data += u32(len(WAVES))
    bank_data += fixed_name(WAVE_BANK_NAME)
    bank_data += u32(24)                    # entry metadata element size
    bank_data += u32(0)                     # entry name element size
    bank_data += u32(alignment)
    bank_data += u32(0)                     # compact format (unused)
    bank_data += u32(0) + u32(0)            # build time

    bank_data_offset = header_size
    entries_offset = bank_data_offset + len(bank_data)
    data_offset = entries_offset + len(entries)
    data_offset += -data_offset % alignment

    out = bytearray(b"WBND" + u32(XWB_VERSION) + u32(XWB_HEADER_VERSION))
    out += u32(bank_data_offset) + u32(len(bank_data))    # 0: bank data
    out += u32(entries_offset) + u32(len(entries))        # 1: entry metadata
    out += u32(0) + u32(0)                                # 2: seek tables
    out += u32(0) + u32(0)                                # 3: entry names
    out += u32(data_offset) + u32(len(data))              # 4: wave data
    assert len(out) == header_size
    out += bank_data + entries
    pad_to(out, alignment)
    assert len(out) == data_offset
    out += data
    return bytes(out)


def main():
    for file_name, builder in ((XGS_NAME, build_xgs), (XSB_NAME, build_xsb),
                               (XWB_NAME, build_xwb)):
        path = os.path.join(HERE, file_name)
        blob = builder()
        with open(path, "wb") as f:
            f.write(blob)
        print("wrote %s (%d bytes)" % (path, len(blob)))


if __name__ == "__main__":
    main()
