/* Stand-in for the UniWii plug-in: the remote's state is one text line in wiimote.txt in the working
   directory, "irX irY pitch A Up Down" (IR -1..1, pitch in degrees, buttons 0 or 1). Each call reads
   the file afresh; without it no remote is connected. */
#include <stdio.h>

static float field(int index)
{
	float value[6] = {0};
	FILE *file = fopen("wiimote.txt", "r");
	if (!file)
		return 0;
	fscanf(file, "%f %f %f %f %f %f", &value[0], &value[1], &value[2], &value[3], &value[4], &value[5]);
	fclose(file);
	return value[index];
}

void wiimote_start(void) {}
void wiimote_stop(void) {}

int wiimote_count(void)
{
	FILE *file = fopen("wiimote.txt", "r");
	if (!file)
		return 0;
	fclose(file);
	return 1;
}

float wiimote_getIrX(int which) { return field(0); }
float wiimote_getIrY(int which) { return field(1); }
float wiimote_getPitch(int which) { return field(2); }
int wiimote_getButtonA(int which) { return field(3) != 0; }
int wiimote_getButtonUp(int which) { return field(4) != 0; }
int wiimote_getButtonDown(int which) { return field(5) != 0; }
