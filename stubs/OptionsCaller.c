/* Stand-in for the phone's OptionsCaller.dll, which opens a today item's options dialog.
   There is no today item to show here: it writes the item's DLL path to standard error
   and reports success. */
#include <stdio.h>

int RunOptionsDialog(const char *path, void *parentHwnd)
{
    fprintf(stderr, "RunOptionsDialog(%s, %p)\n", path ? path : "null", parentHwnd);
    return 1;
}
