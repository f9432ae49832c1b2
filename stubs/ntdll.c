/* Stand-in for ntdll.dll's RtlCompareMemory on Linux: the count of leading bytes that match. */
#include <stddef.h>

size_t RtlCompareMemory(const void *source1, const void *source2, size_t length)
{
    const unsigned char *p = source1, *q = source2;
    size_t i = 0;
    while (i < length && p[i] == q[i])
        i++;
    return i;
}
