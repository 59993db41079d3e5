/*
 * Stand-in for OCVersion.dll, the cell software's version library (see README), which
 * can't be had here. src/CIMDLL.cs calls GetVersionOC and GetVersionYearOC with a
 * StringBuilder buffer; under Mono the dllmap in the program's .config loads this library,
 * and it fills the buffer with a version and year that name it as the stand-in.
 */
#include <string.h>

void GetVersionOC(char *version)
{
    strcpy(version, "0.0 (stand-in)");
}

void GetVersionYearOC(char *year)
{
    strcpy(year, "0000");
}
