#!/usr/bin/env python3
"""Stand-in for the GlareColoring effect: writes GlareColoring.xnb beside this file.

MonoGame compiles .fx files only with the Windows DirectX shader compiler, which these Linux
machines can't run, so the game's glare shader can't be built from source here. This script
writes an effect MonoGame's EffectReader accepts instead: an MGFX (version 10, OpenGL profile)
that declares the six parameters the game sets (tint, tint2, position, position2, lightColor,
size) and one technique with one pass that has no shaders. Applying that pass changes nothing,
so SpriteBatch's own shading stays and every glare is drawn plainly. Content/Content.mgcb copies
the .xnb into the game's content. Run: python3 stubs/GlareColoring.py
"""
import os
import struct
import zlib

SIGNATURE = b"MGFX"
SCALAR, VECTOR, OBJECT = 0, 1, 3          # EffectParameterClass
SINGLE, TEXTURE2D = 3, 7                  # EffectParameterType


def int32(value):
    return struct.pack("<i", value)


def varint(value):
    out = bytearray()
    while value >= 0x80:
        out.append(value & 0x7F | 0x80)
        value >>= 7
    out.append(value)
    return bytes(out)


def string(text):
    data = text.encode("utf-8")
    return varint(len(data)) + data


def parameter(kind, type_, name, rows, columns):
    out = bytes([kind, type_]) + string(name) + string("") + int32(0)  # no semantic, no annotations
    out += bytes([rows, columns]) + int32(0) + int32(0)                # no elements, no struct members
    if type_ == SINGLE:
        out += b"\0\0\0\0" * (rows * columns)                          # initial values: zero
    return out


def effect():
    params = [parameter(OBJECT, TEXTURE2D, "tint", 0, 0),
              parameter(OBJECT, TEXTURE2D, "tint2", 0, 0),
              parameter(VECTOR, SINGLE, "position", 1, 2),
              parameter(VECTOR, SINGLE, "position2", 1, 2),
              parameter(VECTOR, SINGLE, "lightColor", 1, 4),
              parameter(SCALAR, SINGLE, "size", 1, 1)]
    body = int32(0) + int32(0)                                         # constant buffers, shaders
    body += int32(len(params)) + b"".join(params)
    body += int32(1) + string("Glare") + int32(0)                      # one technique
    body += int32(1) + string("P0") + int32(0)                         # one pass
    body += int32(-1) + int32(-1)                                      # no vertex or pixel shader
    body += b"\0\0\0"                                                  # no blend, depth or rasterizer state
    key = zlib.crc32(body) & 0x7FFFFFFF
    return SIGNATURE + bytes([10, 0]) + int32(key) + body + SIGNATURE


def xnb(payload):
    body = varint(1) + string("Microsoft.Xna.Framework.Content.EffectReader") + int32(0)
    body += varint(0) + varint(1) + int32(len(payload)) + payload      # no shared resources; object of reader 1
    header = b"XNBd" + bytes([5, 0])                                   # DesktopGL, XNB version 5, uncompressed
    return header + int32(len(header) + 4 + len(body)) + body


if __name__ == "__main__":
    path = os.path.join(os.path.dirname(os.path.abspath(__file__)), "GlareColoring.xnb")
    with open(path, "wb") as f:
        f.write(xnb(effect()))
