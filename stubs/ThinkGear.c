/* Stand-in for the ThinkGear driver: the serial port is a text file named as the port. Each line is
   what the headset sent in one second, values in data type order: battery, poor signal, attention,
   meditation. */
#include <stdio.h>

static FILE *port;
static float values[4];

int TG_GetNewConnectionId(void) { return 0; }

int TG_Connect(int connectionId, const char *serialPortName, int serialBaudrate, int serialDataFormat)
{
	if (port)
		fclose(port);
	port = fopen(serialPortName, "r");
	return port ? 0 : -1;
}

/* Takes the next line: 1, or 0 at the end. */
int TG_ReadPackets(int connectionId, int numPackets)
{
	float line[4];
	if (!port)
		return 0;
	clearerr(port);
	if (fscanf(port, "%f %f %f %f", &line[0], &line[1], &line[2], &line[3]) != 4)
		return 0;
	for (int i = 0; i < 4; i++)
		values[i] = line[i];
	return 1;
}

float TG_GetValue(int connectionId, int dataType) { return values[dataType]; }
