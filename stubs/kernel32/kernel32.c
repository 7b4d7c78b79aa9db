/*
 * Stand-in for the two profile (INI file) functions of Windows' kernel32 that
 * Brimeto.IS.Base.IniFileReader imports: GetPrivateProfileString and
 * WritePrivateProfileString. Mono on Linux has no kernel32; built as libkernel32.so
 * next to the assemblies, Mono resolves [DllImport("kernel32")] to this library.
 *
 * Behaviour as on Windows: section and key names are compared case-insensitively,
 * blanks around names and values are ignored, a missing file, section or key yields
 * the default, a value in quotes is given without them; writing creates the file and
 * the section as needed, a NULL value deletes the key and a NULL key deletes
 * the whole section.
 *
 * Build: cc -shared -fPIC -O2 -o out/libkernel32.so stubs/kernel32/kernel32.c
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **v; size_t n, cap; } lines_t;

static void add_line(lines_t *l, const char *s)
{
	if (l->n == l->cap) {
		l->cap = l->cap ? l->cap * 2 : 32;
		l->v = realloc(l->v, l->cap * sizeof(char *));
	}
	l->v[l->n++] = strdup(s);
}

static void free_lines(lines_t *l)
{
	for (size_t i = 0; i < l->n; i++)
		free(l->v[i]);
	free(l->v);
}

/* reads the file into lines without their line ends; 0 if it cannot be opened */
static int read_lines(const char *path, lines_t *l)
{
	FILE *f = fopen(path, "r");
	char buf[4096];
	if (!f)
		return 0;
	while (fgets(buf, sizeof buf, f)) {
		size_t len = strlen(buf);
		while (len && (buf[len - 1] == '\n' || buf[len - 1] == '\r'))
			buf[--len] = 0;
		add_line(l, buf);
	}
	fclose(f);
	return 1;
}

/* the text between the blanks at both ends: start pointer and length */
static const char *trim(const char *s, size_t len, size_t *outlen)
{
	while (len && isspace((unsigned char)*s)) { s++; len--; }
	while (len && isspace((unsigned char)s[len - 1])) len--;
	*outlen = len;
	return s;
}

static int equal_name(const char *a, size_t alen, const char *b)
{
	size_t blen;
	b = trim(b, strlen(b), &blen);
	return alen == blen && strncasecmp(a, b, alen) == 0;
}

/* section header "[name]": 1 and its name, else 0 */
static int is_section(const char *line, const char **name, size_t *len)
{
	size_t l;
	const char *s = trim(line, strlen(line), &l);
	const char *end;
	if (l < 2 || s[0] != '[' || !(end = memchr(s, ']', l)))
		return 0;
	*name = trim(s + 1, (size_t)(end - s - 1), len);
	return 1;
}

/* "key=value" line: 1, the key and the value, else 0 */
static int is_entry(const char *line, const char **key, size_t *klen, const char **val, size_t *vlen)
{
	const char *eq = strchr(line, '=');
	size_t l;
	const char *s = trim(line, strlen(line), &l);
	if (!eq || l == 0 || s[0] == ';' || s[0] == '[')
		return 0;
	*key = trim(line, (size_t)(eq - line), klen);
	*val = trim(eq + 1, strlen(eq + 1), vlen);
	return 1;
}

static size_t copy_out(char *ret, int size, const char *s, size_t len)
{
	if (size <= 0 || !ret)
		return 0;
	if (len > (size_t)size - 1)
		len = (size_t)size - 1;
	memcpy(ret, s, len);
	ret[len] = 0;
	return len;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
	lines_t l = { 0 };
	int in_section = 0;
	size_t result;
	if (!def)
		def = "";
	if (section && key && path && read_lines(path, &l)) {
		for (size_t i = 0; i < l.n; i++) {
			const char *name, *k, *v;
			size_t nlen, klen, vlen;
			if (is_section(l.v[i], &name, &nlen))
				in_section = equal_name(name, nlen, section);
			else if (in_section && is_entry(l.v[i], &k, &klen, &v, &vlen) && equal_name(k, klen, key)) {
				/* a value in a pair of quotes is given without them */
				if (vlen >= 2 && (v[0] == '"' || v[0] == '\'') && v[vlen - 1] == v[0]) {
					v++;
					vlen -= 2;
				}
				result = copy_out(ret, size, v, vlen);
				free_lines(&l);
				return (int)result;
			}
		}
	}
	free_lines(&l);
	size_t dlen;
	def = trim(def, strlen(def), &dlen);
	return (int)copy_out(ret, size, def, dlen);
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
	lines_t in = { 0 }, out = { 0 };
	int in_section = 0, section_found = 0, done = 0;
	char buf[8192];
	FILE *f;
	if (!section || !path)
		return 0;
	read_lines(path, &in);
	for (size_t i = 0; i < in.n; i++) {
		const char *name, *k, *v;
		size_t nlen, klen, vlen;
		if (is_section(in.v[i], &name, &nlen)) {
			if (in_section && !done && key && val) {
				/* the key was not in its section: append it there */
				snprintf(buf, sizeof buf, "%s=%s", key, val);
				add_line(&out, buf);
				done = 1;
			}
			in_section = equal_name(name, nlen, section);
			if (in_section)
				section_found = 1;
			if (in_section && !key)
				continue; /* the section is deleted */
		} else if (in_section) {
			if (!key)
				continue;
			if (is_entry(in.v[i], &k, &klen, &v, &vlen) && equal_name(k, klen, key)) {
				if (val && !done) {
					snprintf(buf, sizeof buf, "%s=%s", key, val);
					add_line(&out, buf);
				}
				done = 1;
				continue;
			}
		}
		add_line(&out, in.v[i]);
	}
	if (key && val && !done) {
		if (!section_found) {
			snprintf(buf, sizeof buf, "[%s]", section);
			add_line(&out, buf);
		}
		snprintf(buf, sizeof buf, "%s=%s", key, val);
		add_line(&out, buf);
	}
	f = fopen(path, "w");
	if (f) {
		for (size_t i = 0; i < out.n; i++)
			fprintf(f, "%s\r\n", out.v[i]);
		fclose(f);
	}
	free_lines(&in);
	free_lines(&out);
	return f ? 1 : 0;
}
