/* Stand-in for Windows' user32.dll, which Mono on Linux lacks: only GetDesktopWindow, the one
   call OpenExcel makes. There is no desktop window here, so it answers NULL (no owner). */
void *GetDesktopWindow(void)
{
    return 0;
}
