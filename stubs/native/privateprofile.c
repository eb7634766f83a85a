/* Stand-in for Windows' private-profile API (GetPrivateProfileStringW and
   WritePrivateProfileStringW) under Mono on Linux: strings come as UTF-16,
   INI files are read and written as UTF-8 text. */
#define _POSIX_C_SOURCE 200809L
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { const char *s; size_t n; } str;

/* UTF-16 (NUL-terminated) to a malloc'd UTF-8 string; NULL stays NULL. */
static char *to8(const uint16_t *w)
{
    size_t n = 0;
    if (!w) return NULL;
    while (w[n]) n++;
    unsigned char *s = malloc(3 * n + 1), *p = s;
    if (!s) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) *p++ = 0xC0 | c >> 6;
        else if (c < 0x10000) {
            *p++ = 0xE0 | c >> 12;
            *p++ = 0x80 | (c >> 6 & 0x3F);
        } else {
            *p++ = 0xF0 | c >> 18;
            *p++ = 0x80 | (c >> 12 & 0x3F);
            *p++ = 0x80 | (c >> 6 & 0x3F);
        }
        if (c >= 0x80) *p++ = 0x80 | (c & 0x3F);
    }
    *p = 0;
    return (char *)s;
}

/* UTF-8 (n bytes) to UTF-16 in w (when not NULL); returns the units needed.
   A byte that is not valid UTF-8 is taken as Latin-1. */
static size_t to16(const char *s, size_t n, uint16_t *w)
{
    const unsigned char *p = (const unsigned char *)s, *e = p + n;
    size_t m = 0;
    while (p < e) {
        uint32_t c = *p++;
        int k = c >= 0xF0 && c < 0xF5 ? 3 : c >= 0xE0 && c < 0xF0 ? 2 : c >= 0xC2 && c < 0xE0 ? 1 : 0;
        if (k > e - p) k = 0;
        for (int j = 0; j < k; j++)
            if ((p[j] & 0xC0) != 0x80) k = 0;
        if (k) {
            c &= 0x3F >> k;
            for (int j = 0; j < k; j++) c = c << 6 | (*p++ & 0x3F);
        }
        if (c > 0x10FFFF) c = 0xFFFD;
        if (c >= 0x10000) {
            if (w) {
                w[m] = 0xD800 + ((c - 0x10000) >> 10);
                w[m + 1] = 0xDC00 + (c & 0x3FF);
            }
            m += 2;
        } else {
            if (w) w[m] = c;
            m++;
        }
    }
    return m;
}

/* Copies UTF-8 text into ret as UTF-16 the way GetPrivateProfileStringW does:
   a value is cut to size-1 units; a list (names each ending in NUL) gets a
   final NUL, or is cut to size-2 units and ends with two NULs. */
static int put(uint16_t *ret, int size, const char *s, size_t n, int list)
{
    size_t m = to16(s, n, NULL);
    uint16_t *w = malloc((m + 1) * sizeof *w);
    if (!w) m = 0;
    else to16(s, n, w);
    int cut = m > (size_t)size - 1;
    if (cut) m = list && size >= 2 ? (size_t)size - 2 : (size_t)size - 1;
    if (m) memcpy(ret, w, m * sizeof *w);
    ret[m] = 0;
    if (cut && list && size >= 2) ret[m + 1] = 0;
    free(w);
    return (int)m;
}

static char *slurp(const char *path, size_t *n)
{
    FILE *f = fopen(path, "rb");
    char *b = NULL, *t;
    size_t cap = 0, got;
    *n = 0;
    if (!f) return NULL;
    do {
        if (!(t = realloc(b, cap = *n + 4096))) { free(b); fclose(f); return NULL; }
        b = t;
        *n += got = fread(b + *n, 1, 4096, f);
    } while (got);
    fclose(f);
    return b;
}

static char *path8(const uint16_t *file)
{
    char *p = to8(file);
    for (char *q = p; q && *q; q++)
        if (*q == '\\') *q = '/';
    return p;
}

static int blank(char c) { return c == ' ' || c == '\t' || c == '\r'; }

static str trim(str t)
{
    while (t.n && blank(*t.s)) {
        t.s++;
        t.n--;
    }
    while (t.n && blank(t.s[t.n - 1])) t.n--;
    return t;
}

static str mkstr(const char *s) { str t = { s ? s : "", s ? strlen(s) : 0 }; return trim(t); }

static int same(str a, str b)
{
    if (a.n != b.n) return 0;
    for (size_t i = 0; i < a.n; i++) {
        char x = a.s[i], y = b.s[i];
        if (x >= 'A' && x <= 'Z') x += 32;
        if (y >= 'A' && y <= 'Z') y += 32;
        if (x != y) return 0;
    }
    return 1;
}

/* Takes the next line (without its '\n') from *p up to e. */
static int next(const char **p, const char *e, str *l)
{
    if (*p >= e) return 0;
    const char *q = memchr(*p, '\n', e - *p);
    l->s = *p;
    l->n = (q ? q : e) - *p;
    *p = q ? q + 1 : e;
    return 1;
}

/* 1 = section header (name in *a), 2 = entry (name in *a, value in *b), 0 = other. */
static int parse(str l, str *a, str *b)
{
    const char *q;
    l = trim(l);
    if (l.n && *l.s == '[') {
        q = memchr(l.s, ']', l.n);
        a->s = l.s + 1;
        a->n = (q ? q : l.s + l.n) - a->s;
        *a = trim(*a);
        return 1;
    }
    if (!l.n || *l.s == ';' || !(q = memchr(l.s, '=', l.n))) return 0;
    a->s = l.s;
    a->n = q - l.s;
    *a = trim(*a);
    b->s = q + 1;
    b->n = l.s + l.n - b->s;
    *b = trim(*b);
    return 2;
}

int GetPrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *def,
                             uint16_t *ret, int size, const uint16_t *file)
{
    if (!ret || size <= 0) return 0;
    char *a8 = to8(app), *k8 = to8(key), *d8 = to8(def), *path = path8(file), *list = NULL;
    size_t n = 0, ln = 0;
    char *buf = path ? slurp(path, &n) : NULL;
    const char *p = buf ? buf : "", *e = p + n;
    str A = mkstr(a8), K = mkstr(k8), l, x, y;
    int in = 0, r = -1;
    if (!app || !key) {
        if ((list = malloc(n + 1)))
            while (next(&p, e, &l)) {
                int t = parse(l, &x, &y);
                if (t == 1) in = app && same(x, A);
                if (app ? in && t == 2 : t == 1) {
                    memcpy(list + ln, x.s, x.n);
                    ln += x.n;
                    list[ln++] = 0;
                }
            }
        r = put(ret, size, list, ln, 1);
    } else {
        while (r < 0 && next(&p, e, &l)) {
            int t = parse(l, &x, &y);
            if (t == 1) in = same(x, A);
            else if (t == 2 && in && same(x, K)) r = put(ret, size, y.s, y.n, 0);
        }
        if (r < 0) r = put(ret, size, d8 ? d8 : "", d8 ? strlen(d8) : 0, 0);
    }
    free(a8);
    free(k8);
    free(d8);
    free(path);
    free(buf);
    free(list);
    return r;
}

int WritePrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *value,
                               const uint16_t *file)
{
    char *a8 = to8(app), *k8 = to8(key), *v8 = to8(value), *path = path8(file), *buf = NULL;
    int ok = 0, in = 0, has = 0, sec = 0, done = 0, lastblank = 1;
    long i, ins = -1;
    size_t n = 0;
    FILE *f;
    if (!a8 || !path) goto out;
    buf = slurp(path, &n);
    if (!buf && (!k8 || !v8)) { ok = 1; goto out; }
    const char *b = buf ? buf : "", *e = b + n, *p, *nl;
    str A = mkstr(a8), K = mkstr(k8), l, x, y;
    const char *eol = (nl = memchr(b, '\n', e - b)) && nl > b && nl[-1] == '\r' ? "\r\n" : "\n";
    /* A new key goes after the last non-blank line of the first matching section. */
    for (i = 0, p = b; next(&p, e, &l); i++) {
        int t = parse(l, &x, &y);
        if (t == 1) {
            in = same(x, A);
            if (sec == 1) sec = 2;
            if (in && !sec) {
                sec = 1;
                ins = i;
            }
        } else if (sec == 1 && trim(l).n) ins = i;
        if (t == 2 && in && same(x, K)) has = 1;
    }
    if (!(f = fopen(path, "wb"))) goto out;
    for (i = 0, p = b, in = 0; next(&p, e, &l); i++) {
        int t = parse(l, &x, &y);
        if (t == 1) in = same(x, A);
        if (in && !k8) continue;
        if (in && t == 2 && same(x, K) && !done) {
            if (v8) {
                fprintf(f, "%s=%s%s", k8, v8, eol);
                done = 1;
            }
            continue;
        }
        fwrite(l.s, 1, l.n, f);
        fputc('\n', f);
        lastblank = !trim(l).n;
        if (i == ins && k8 && v8 && !has) fprintf(f, "%s=%s%s", k8, v8, eol);
    }
    if (k8 && v8 && ins < 0) fprintf(f, "%s[%s]%s%s=%s%s", lastblank ? "" : eol, a8, eol, k8, v8, eol);
    ok = !ferror(f);
    ok = !fclose(f) && ok;
out:
    free(a8);
    free(k8);
    free(v8);
    free(path);
    free(buf);
    return ok;
}
