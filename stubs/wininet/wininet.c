/*
 * Stand-in for Windows' wininet.dll, as called by Update.cs through
 * [DllImport("wininet.dll")] bool InternetGetConnectedState(out int Description, int Reserved).
 * Always reports a LAN connection. Build: gcc -shared -fPIC -o stubs/wininet/libwininet.so
 * stubs/wininet/wininet.c; Mono finds libwininet.so through LD_LIBRARY_PATH=stubs/wininet.
 */

/* INTERNET_CONNECTION_LAN */
#define CONNECTION_LAN 0x02

int InternetGetConnectedState(int *description, int reserved)
{
    (void)reserved;
    if (description)
    {
        *description = CONNECTION_LAN;
    }
    return 1;
}
