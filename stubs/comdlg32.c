// Stand-in for Windows's comdlg32 file dialog: prints the title and reads the chosen file, one line, from standard input.
#include <stdio.h>
#include <stdint.h>
#include <unistd.h>

// The OPENFILENAME layout of src/Utils/FileDialogApi.cs, strings as UTF-8
typedef struct {
    int32_t structSize;
    void *dlgOwner, *instance;
    const char *filter, *customFilter;
    int32_t maxCustFilter, filterIndex;
    char *file;
    int32_t maxFile;
    char *fileTitle;
    int32_t maxFileTitle;
    const char *initialDir, *title;
    int32_t flags;
    int16_t fileOffset, fileExtension;
    const char *defExt;
    void *custData, *hook;
    const char *templateName;
    void *reservedPtr;
    int32_t reservedInt, flagsEx;
} OpenFileName;

// Returns 0 for Cancel: an empty line or the end of input
int GetOpenFileName(OpenFileName *ofn)
{
    printf("%s\n", ofn->title ? ofn->title : "Open");
    fflush(stdout);
    int length = 0;
    char c;
    // One byte at a time, so nothing past the line is taken from the host's commands
    while (read(0, &c, 1) == 1 && c != '\n')
        if (c != '\r' && length < ofn->maxFile - 1) ofn->file[length++] = c;
    ofn->file[length] = 0;
    return length > 0;
}
