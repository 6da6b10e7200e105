/* Stand-in for the game's native plugin PluginNative: our own reversible encoding and the database settings. */
#include <stdlib.h>
#include <string.h>

/*
 * Encrypt: each byte XOR a fixed key of our own, written as two lowercase hex digits, so the
 * result is one ASCII line of any length. Decrypt undoes it; input that is not such a line
 * gives an empty string. Every returned string lives in a per-thread buffer owned here, valid
 * until that thread's next call of the same function (the caller copies it and never frees it).
 */

static const char key[] = "stand-in plugin, not a secret";

typedef struct {
	char *data;
	size_t size;
} Buffer;

static __thread Buffer encryptBuffer;
static __thread Buffer decryptBuffer;
static __thread Buffer settingBuffer[4];
static char emptyString[1] = "";

/* Makes room for n bytes; NULL when memory runs out. */
static char *Reserve(Buffer *buffer, size_t n)
{
	if (buffer->size < n) {
		char *grown = realloc(buffer->data, n);
		if (grown == NULL) {
			return NULL;
		}
		buffer->data = grown;
		buffer->size = n;
	}
	return buffer->data;
}

static int HexValue(char c)
{
	if (c >= '0' && c <= '9') return c - '0';
	if (c >= 'a' && c <= 'f') return c - 'a' + 10;
	if (c >= 'A' && c <= 'F') return c - 'A' + 10;
	return -1;
}

void Shutdown(void)
{
}

char *Encrypt(char *text, int version)
{
	static const char digits[] = "0123456789abcdef";
	size_t keyLength = sizeof(key) - 1;
	size_t length, i;
	char *out;

	(void)version;
	if (text == NULL) {
		return emptyString;
	}
	length = strlen(text);
	out = Reserve(&encryptBuffer, length * 2 + 1);
	if (out == NULL) {
		return emptyString;
	}
	for (i = 0; i < length; i++) {
		unsigned char b = (unsigned char)text[i] ^ (unsigned char)key[i % keyLength];
		out[2 * i] = digits[b >> 4];
		out[2 * i + 1] = digits[b & 15];
	}
	out[2 * length] = '\0';
	return out;
}

char *Decrypt(char *text, int version)
{
	size_t keyLength = sizeof(key) - 1;
	size_t length, i;
	char *out;

	(void)version;
	if (text == NULL) {
		return emptyString;
	}
	length = strlen(text);
	if (length % 2 != 0) {
		return emptyString;
	}
	out = Reserve(&decryptBuffer, length / 2 + 1);
	if (out == NULL) {
		return emptyString;
	}
	for (i = 0; i < length / 2; i++) {
		int high = HexValue(text[2 * i]);
		int low = HexValue(text[2 * i + 1]);
		unsigned char b;
		if (high < 0 || low < 0) {
			return emptyString;
		}
		b = (unsigned char)((high << 4) | low) ^ (unsigned char)key[i % keyLength];
		if (b == 0) {
			/* a NUL inside would cut the text short: not our encoding */
			return emptyString;
		}
		out[i] = (char)b;
	}
	out[length / 2] = '\0';
	return out;
}

/* The setting's value copied into its own buffer, empty when unset. */
static char *Setting(int slot, const char *name)
{
	const char *value = getenv(name);
	size_t length;
	char *out;

	if (value == NULL) {
		return emptyString;
	}
	length = strlen(value);
	out = Reserve(&settingBuffer[slot], length + 1);
	if (out == NULL) {
		return emptyString;
	}
	memcpy(out, value, length + 1);
	return out;
}

char *GetMatchmakerDBKeyNative(int version)
{
	(void)version;
	return Setting(0, "PLUGIN_MATCHMAKER_DB_KEY");
}

char *GetMatchmakerDBPassNative(int version)
{
	(void)version;
	return Setting(1, "PLUGIN_MATCHMAKER_DB_PASS");
}

char *GetPlayerstatsDBKeyNative(int version)
{
	(void)version;
	return Setting(2, "PLUGIN_PLAYERSTATS_DB_KEY");
}

char *GetPlayerstatsDBPassNative(int version)
{
	(void)version;
	return Setting(3, "PLUGIN_PLAYERSTATS_DB_PASS");
}
