/*
 * Stand-in for the native progress helper belritoGalsavoPackageHelper.dll, which is not available
 * here. GalsavoPackage reports open and save progress through these two entry points; this
 * stand-in writes one line a call to standard error and returns 0.
 */
#include <stdio.h>
#include <stdint.h>

uint64_t _OpenProgress(double parsentage)
{
  fprintf(stderr, "OpenProgress %.1f\n", parsentage);
  return 0;
}

uint64_t _SaveProgress(double parsentage)
{
  fprintf(stderr, "SaveProgress %.1f\n", parsentage);
  return 0;
}
