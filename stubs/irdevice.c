/*
 * Stand-in for the serial IR transceiver (a device: not rebuilt, only played).
 * Opens a pseudo-terminal, links it as COM4 in the working folder (Mono opens
 * SerialPort.PortName as a path) and answers the transceiver's protocol:
 *   learn: 'r' -> 'Y', then 'S', the 240 bytes read now from SIGNALFILE, 'E'
 *   send:  't' -> 'Y', port '1'..'4' -> 'Y', 240 bytes -> 'E' (printed in hex)
 * usage: irdevice SIGNALFILE
 */
#define _GNU_SOURCE
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#define DATA_LENGTH 240

static int master;

static int get(void)
{
	unsigned char c;
	return read(master, &c, 1) == 1 ? c : -1;
}

static void put(const void *p, size_t n)
{
	if (write(master, p, n) != (ssize_t)n)
		perror("irdevice: write");
}

int main(int argc, char **argv)
{
	unsigned char data[DATA_LENGTH];
	struct termios t;
	int c, i, slave;

	if (argc != 2) {
		fprintf(stderr, "usage: %s SIGNALFILE\n", argv[0]);
		return 2;
	}
	master = posix_openpt(O_RDWR | O_NOCTTY);
	if (master < 0 || grantpt(master) || unlockpt(master)) {
		perror("irdevice: pseudo-terminal");
		return 1;
	}
	/* keep the slave open so that reads do not fail while the program is away */
	slave = open(ptsname(master), O_RDWR | O_NOCTTY);
	tcgetattr(slave, &t);
	cfmakeraw(&t);
	tcsetattr(slave, TCSANOW, &t);
	unlink("COM4");
	if (symlink(ptsname(master), "COM4")) {
		perror("irdevice: COM4");
		return 1;
	}
	printf("irdevice: COM4 -> %s\n", ptsname(master));
	fflush(stdout);

	while ((c = get()) >= 0) {
		if (c == 'r') {
			FILE *f = fopen(argv[1], "rb");
			size_t n = 0;
			memset(data, 0, sizeof data);
			if (f) {
				n = fread(data, 1, sizeof data, f);
				fclose(f);
			}
			put("Y", 1);
			put("S", 1);
			put(data, sizeof data);
			put("E", 1);
			printf("learn: %zu bytes from %s\n", n, argv[1]);
		} else if (c == 't') {
			put("Y", 1);
			int port = get();
			put("Y", 1);
			for (i = 0; i < DATA_LENGTH && (c = get()) >= 0; i++)
				data[i] = c;
			put("E", 1);
			printf("send: port %c:", port);
			for (int j = 0; j < i; j++)
				printf(" %02x", data[j]);
			printf("\n");
		} else {
			printf("unknown byte 0x%02x\n", c);
		}
		fflush(stdout);
	}
	return 0;
}
