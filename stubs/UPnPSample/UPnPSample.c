/* Stand-in for UPnPSample.dll, the native library of the UPnP sensor central (a device that is
 * not here). Its readings come from the file named by the environment variable UPNPSAMPLE_DATA:
 * each line holds "pitch yaw roll" as integers and replaces the current readings, one line
 * about every 100 ms. run() returns at the end of the file, or at once when the variable is
 * unset or the file can't be read; the readings are 0 until a line is read. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

static volatile int current_pitch, current_yaw, current_roll;

void run(void)
{
	const char *name = getenv("UPNPSAMPLE_DATA");
	FILE *f = name ? fopen(name, "r") : NULL;
	char line[256];
	int p, y, r;

	if (!f)
		return;
	while (fgets(line, sizeof line, f)) {
		if (sscanf(line, "%d %d %d", &p, &y, &r) == 3) {
			current_pitch = p;
			current_yaw = y;
			current_roll = r;
		}
		usleep(100000);
	}
	fclose(f);
}

int pitch(void) { return current_pitch; }
int yaw(void) { return current_yaw; }
int roll(void) { return current_roll; }
