/* Stand-in for the phone's coredll.dll: the two window functions that Native declares.
   No Manila window runs here, so FindWindow answers with a made-up non-zero handle and
   PostMessage only reports what it was asked to post. Both write their arguments to
   standard error. */
#include <stdio.h>

void *FindWindow(const char *lpszClass, const char *lpszWindow)
{
    fprintf(stderr, "FindWindow(%s, %s)\n", lpszClass ? lpszClass : "null", lpszWindow ? lpszWindow : "null");
    return (void *)1;
}

short PostMessage(void *hwnd, unsigned int message, short wParam, short lParam)
{
    fprintf(stderr, "PostMessage(%p, 0x%x, %d, %d)\n", hwnd, message, wParam, lParam);
    return 1;
}
