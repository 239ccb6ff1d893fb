"""Member-level complement of a generated partial class against existing partial parts."""
import re
def strip_comments(s):
    s = re.sub(r'//[^\n]*', '', s)
    return s
def split_members(body):
    """body: text inside class braces. Returns list of (key, text, is_type, name, inner_start, inner_end)."""
    out = []; i = 0; n = len(body); start = 0
    depth = 0; paren = 0
    j = 0
    while j < n:
        c = body[j]
        if body.startswith('//', j):
            j = body.find('\n', j); j = n if j < 0 else j; continue
        if c == '"':
            j += 1
            while j < n and body[j] != '"':
                if body[j] == '\\': j += 1
                j += 1
            j += 1; continue
        if c == "'" :
            j += 1
            while j < n and body[j] != "'":
                if body[j] == '\\': j += 1
                j += 1
            j += 1; continue
        if c == '(': paren += 1
        elif c == ')': paren -= 1
        elif c == '{':
            if depth == 0 and paren == 0: brace_start = j
            depth += 1
        elif c == '}':
            depth -= 1
            if depth == 0 and paren == 0:
                # member ends unless followed by ';' (rare) or it is an initializer inside expression
                text = body[start:j + 1]
                out.append(text); start = j + 1
        elif c == ';' and depth == 0 and paren == 0:
            out.append(body[start:j + 1]); start = j + 1
        j += 1
    return [m for m in out if m.strip()]
def header(m):
    s = strip_comments(m)
    s = re.sub(r'^\s*#[^\n]*$', '', s, flags=re.M)
    s = re.sub(r'^\s*(\[[^\]]*\]\s*)+', '', s.strip())
    h = re.split(r'\{|=>|;|=(?!=)', s, 1)[0]
    return ' '.join(h.split())
def key(m):
    h = header(m).replace('global::', '')
    h = re.sub(r'\b\w+::', '', h)
    h = re.sub(r'Google\.Protobuf\.(Collections\.|Reflection\.)?', '', h)
    t = re.search(r'\b(class|enum|struct|interface)\s+(\w+)', h)
    if t: return ('type', t.group(2))
    mm = re.search(r'([\w.]+)\s*\(([^)]*)\)', h)
    if mm and 'operator' not in h:
        params = ','.join(' '.join(p.split()[:-1]).replace('ref ', '').replace('in ', '') for p in mm.group(2).split(',') if p.strip())
        return ('m', mm.group(1), params)
    mm = re.search(r'([\w.]+)\s*$', h)
    return ('p', mm.group(1) if mm else h)
def body_span(m):
    d = 0; j = 0; n = len(m); first = None
    while j < n:
        c = m[j]
        if m.startswith('//', j):
            j = m.find('\n', j); j = n if j < 0 else j; continue
        if c == '"':
            j += 1
            while j < n and m[j] != '"':
                if m[j] == '\\': j += 1
                j += 1
            j += 1; continue
        if c == '{':
            if first is None: first = j
            d += 1
        elif c == '}':
            d -= 1
            if d == 0: return first + 1, j
        j += 1
def members_of(texts):
    """texts: list of class bodies (existing partial parts) -> dict key -> list of member texts"""
    d = {}
    for t in texts:
        for m in split_members(t): d.setdefault(key(m), []).append(m)
    return d
def complement(gen_body, existing_bodies):
    ex = members_of(existing_bodies)
    keep = []
    for m in split_members(gen_body):
        k = key(m)
        if k not in ex: keep.append(m); continue
        if k[0] == 'type' and re.search(r'\bclass\b', header(m)) and any(re.search(r'\bpartial\b', header(e)) for e in ex[k]):
            s, e_ = body_span(m)
            inner = complement(m[s:e_], [x[body_span(x)[0]:body_span(x)[1]] for x in ex[k]])
            if inner.strip():
                h = m[:s]
                if 'partial' not in header(m):
                    h = re.sub(r'\b(class)\b', r'partial \1', h, 1)
                keep.append(h + inner + '\n' + ' ' * 0 + '}')
    return '\n'.join(keep)
