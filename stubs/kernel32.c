/* Stand-in for the Windows API (kernel32) on Mono: only GetPrivateProfileStringW, which
 * Program.msg calls. It reads the named ini file for real: strings cross as UTF-16, the file
 * is single-byte text, section and key match without regard to case. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wchar;

static void narrow(const wchar *w, char *s, size_t n)
{
    size_t i = 0;
    for (; w && w[i] && i < n - 1; i++) s[i] = (char)w[i];
    s[i] = 0;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Copies s (single-byte) or else w into buf, cut to size - 1 characters and a zero. */
static uint32_t copy(wchar *buf, uint32_t size, const char *s, const wchar *w)
{
    uint32_t n = 0;
    if (size == 0) return 0;
    for (; n < size - 1 && (s ? s[n] != 0 : w && w[n] != 0); n++) buf[n] = s ? (unsigned char)s[n] : w[n];
    buf[n] = 0;
    return n;
}

uint32_t GetPrivateProfileStringW(const wchar *app, const wchar *key, const wchar *def, wchar *buf, uint32_t size, const wchar *file)
{
    char a[1024], k[1024], path[4096], line[4096], *p, *end;
    int in_section = 0;
    FILE *f;

    narrow(app, a, sizeof a);
    narrow(key, k, sizeof k);
    narrow(file, path, sizeof path);
    for (p = path; *p; p++) if (*p == '\\') *p = '/';
    if ((f = fopen(path, "r")) != NULL)
    {
        while (fgets(line, sizeof line, f))
        {
            p = trim(line);
            if (*p == '[')
            {
                if ((end = strrchr(p, ']')) != NULL) *end = 0;
                in_section = strcasecmp(trim(p + 1), a) == 0;
            }
            else if (in_section && (end = strchr(p, '=')) != NULL)
            {
                *end = 0;
                if (strcasecmp(trim(p), k) == 0)
                {
                    fclose(f);
                    return copy(buf, size, trim(end + 1), NULL);
                }
            }
        }
        fclose(f);
    }
    return copy(buf, size, NULL, def);
}
