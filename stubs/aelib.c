/*
 * Stand-in for the host's native aelib.dll, built as libaelib.so: the three exports that
 * LordarioListener calls by ordinal (#2 flush, #3 fatal message, #4 trace). The UTF-16 text is
 * written as UTF-8 to the file named by AELIB_TRACE, or to stderr; the fatal message, which the
 * host shows in a message box, is written there behind "fatal: ".
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

void AeNetFlushTrace(void) __asm__("\"#2\"");
void AeNetShowFatalMessage(const uint16_t *message) __asm__("\"#3\"");
void AeNetTrace0(const uint16_t *message) __asm__("\"#4\"");

static FILE *out;

static FILE *TraceFile(void)
{
	if (!out)
	{
		const char *path = getenv("AELIB_TRACE");
		out = path ? fopen(path, "w") : NULL;
		if (!out)
			out = stderr;
	}
	return out;
}

void AeNetTrace0(const uint16_t *message)
{
	FILE *f = TraceFile();
	for (const uint16_t *s = message; s && *s; s++)
	{
		uint32_t c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
		int shift;
		if (c < 0x80)
		{
			fputc(c, f);
			continue;
		}
		if (c < 0x800)
			fputc(0xC0 | c >> (shift = 6), f);
		else if (c < 0x10000)
			fputc(0xE0 | c >> (shift = 12), f);
		else
			fputc(0xF0 | c >> (shift = 18), f);
		while ((shift -= 6) >= 0)
			fputc(0x80 | (c >> shift & 0x3F), f);
	}
}

void AeNetFlushTrace(void)
{
	fflush(TraceFile());
}

void AeNetShowFatalMessage(const uint16_t *message)
{
	fputs("fatal: ", TraceFile());
	AeNetTrace0(message);
	AeNetFlushTrace();
}
