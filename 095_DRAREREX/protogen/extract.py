#!/usr/bin/env python3
"""Reads the serialized file descriptors that the generated *Reflection classes of src/Norvivio carry and writes
them as one FileDescriptorSet. Prints the proto file names, one a line; with --prefix prints only the first
package segment the descriptors use (the recon/ files are written with PKG in its place).
usage: extract.py SRC_DIR OUT_SET [--prefix]"""
import base64, os, re, sys

def varint(n):
    out = b''
    while True:
        b = n & 0x7F; n >>= 7
        out += bytes([b | (0x80 if n else 0)])
        if not n: return out

def read_varint(data, i):
    shift = 0; n = 0
    while True:
        b = data[i]; i += 1; n |= (b & 0x7F) << shift; shift += 7
        if not b & 0x80: return n, i

def field(data, number):
    """First length-delimited field with this number in a serialized message."""
    i = 0
    while i < len(data):
        tag, i = read_varint(data, i)
        if tag & 7 == 2:
            n, i = read_varint(data, i)
            if tag >> 3 == number: return data[i:i + n].decode('utf-8')
            i += n
        elif tag & 7 == 0: _, i = read_varint(data, i)
        elif tag & 7 == 1: i += 8
        elif tag & 7 == 5: i += 4
        else: raise ValueError('unexpected wire type')
    return ''

src, out = sys.argv[1], sys.argv[2]
files = []
for d, _, fs in os.walk(src):
    for f in sorted(fs):
        if not f.endswith('.cs') or f.endswith('.g.cs'): continue
        text = open(os.path.join(d, f), encoding='utf-8').read()
        for m in re.finditer(r'FromBase64String\((.*?)(new pbr::FileDescriptor|;)', text, re.S):
            files.append(base64.b64decode(''.join(re.findall(r'"([^"]*)"', m.group(1)))))
with open(out, 'wb') as o:
    for fd in files: o.write(b'\x0a' + varint(len(fd)) + fd)
if '--prefix' in sys.argv:
    print(field(files[0], 2).split('.')[0])
else:
    for fd in files: print(field(fd, 1))
