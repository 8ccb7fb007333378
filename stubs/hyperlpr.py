#!/usr/bin/env python3
"""Stand-in for the HyperLPR plate recognizer (the engine can't be had here).

Reads the text on the image given as its argument with tesseract and prints the recognizer's JSON:
each word of letters and digits that it reads, without '-', is a plate, with that word's box as its roi.
"""
import json
import subprocess
import sys

tsv = subprocess.run(['tesseract', sys.argv[1], 'stdout', 'tsv'],
                     capture_output=True, text=True).stdout
result = []
for line in tsv.splitlines()[1:]:
    fields = line.split('\t')
    if len(fields) < 12 or fields[0] != '5':
        continue
    word = fields[11].strip().replace('-', '')
    if word and word.isascii() and word.isalnum():
        left, top, width, height = (int(v) for v in fields[6:10])
        result.append({'plate': [word], 'roi': {'x': left, 'y': top, 'w': width, 'h': height}})
print(json.dumps({'result': result}))
