/* Stand-in for the game: a process named like the ProcessName setting (Dollmas) that holds a memory
   image where the reader searches for the doll block. Usage: Dollmas image [address]. It maps a
   readable region at the page-aligned address (0x10000000 when none is given), with nothing mapped
   below it, copies the image to its start and leaves 64 KiB of zeros after it, since the search reads
   half a block past each probe. Then it prints one line saying it is ready and waits to be ended. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <sys/mman.h>
#include <sys/prctl.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    if (argc < 2)
    {
        fprintf(stderr, "usage: %s image [address]\n", argv[0]);
        return 2;
    }
    FILE *image = fopen(argv[1], "rb");
    if (!image)
    {
        perror(argv[1]);
        return 1;
    }
    fseek(image, 0, SEEK_END);
    long size = ftell(image);
    rewind(image);
    unsigned long address = argc > 2 ? strtoul(argv[2], NULL, 0) : 0x10000000UL;
    size_t length = (size + 0x10000 + 0xFFF) & ~0xFFFUL;
    char *region = mmap((void *)address, length, PROT_READ | PROT_WRITE,
                        MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
    if (region == MAP_FAILED)
    {
        perror("mmap");
        return 1;
    }
    if (fread(region, 1, size, image) != (size_t)size)
    {
        perror(argv[1]);
        return 1;
    }
    fclose(image);
    /* Let a process that is not this one's parent read it, as the reader does the game on Windows. */
    prctl(PR_SET_PTRACER, PR_SET_PTRACER_ANY);
    printf("ready: %ld bytes at 0x%lx\n", size, address);
    fflush(stdout);
    pause();
    return 0;
}
