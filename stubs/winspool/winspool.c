/*
 * winspool.c
 *
 * Stands in for the Windows print spooler (winspool.drv) and the printer, for running on
 * Linux/Mono. Mono resolves DllImport("winspool.drv") to libwinspool.drv.so beside the
 * assembly (or on LD_LIBRARY_PATH):
 *
 *     gcc -shared -fPIC -o libwinspool.drv.so stubs/winspool/winspool.c
 *
 * Printers are folders:
 *   - a printer is installed when the folder $WINSPOOL_DIR/<printer name>/ exists
 *     (WINSPOOL_DIR defaults to "spool" in the current folder);
 *   - every job (StartDocPrinter ... EndDocPrinter) is appended to <folder>/jobs.bin, so
 *     jobs.bin holds exactly the bytes sent to the printer, queries included;
 *   - a file <folder>/offline makes GetPrinter report PRINTER_ATTRIBUTE_WORK_OFFLINE;
 *   - GetPrinter level 2 reports the printer name and port "USB001";
 *   - EnumJobs reports no pending job.
 *
 * The printer's replies: a job that consists of exactly one query is answered, and the
 * answer is kept in <folder>/reply.bin until ReadPrinter (on any handle) reads it.
 *   ESC v   (1B 76)    -> 00                  (status)
 *   GS I B  (1D 49 42) -> 5F "SANEI" 00       (maker)
 *   ESC Z   (1B 5A)    -> "SANEI" 00          (maker)
 * A new query replaces an unread answer. With no answer pending ReadPrinter reads 0 bytes.
 *
 * Errors are reported through errno with Win32 error codes; Mono takes errno as the last
 * error for DllImport(SetLastError = true).
 */
#define _POSIX_C_SOURCE 200809L

#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef uint32_t DWORD;
typedef int      BOOL;
typedef void    *HANDLE;

#define TRUE  1
#define FALSE 0

#define ERROR_INVALID_HANDLE        6
#define ERROR_WRITE_FAULT           29
#define ERROR_INVALID_PARAMETER     87
#define ERROR_INSUFFICIENT_BUFFER   122
#define ERROR_INVALID_LEVEL         124
#define ERROR_INVALID_PRINTER_NAME  1801
#define ERROR_INVALID_PRINTER_STATE 1906
#define ERROR_SPL_NO_STARTDOC       3003

#define PRINTER_ATTRIBUTE_LOCAL        0x00000040
#define PRINTER_ATTRIBUTE_WORK_OFFLINE 0x00000400

#define PORT_NAME  "USB001"
#define JOB_FILE   "jobs.bin"
#define REPLY_FILE "reply.bin"
#define MAGIC      0x57535031u          /* "WSP1" */

typedef struct {
    char  *pServerName;
    char  *pPrinterName;
    char  *pShareName;
    char  *pPortName;
    char  *pDriverName;
    char  *pComment;
    char  *pLocation;
    void  *pDevMode;
    char  *pSepFile;
    char  *pPrintProcessor;
    char  *pDatatype;
    char  *pParameters;
    void  *pSecurityDescriptor;
    DWORD  Attributes;
    DWORD  Priority;
    DWORD  DefaultPriority;
    DWORD  StartTime;
    DWORD  UntilTime;
    DWORD  Status;
    DWORD  cJobs;
    DWORD  AveragePPM;
} PRINTER_INFO_2A;

/* printer handle */
typedef struct {
    DWORD          magic;
    char           name[256];
    char           dir[4096];
    FILE          *job;             /* open between StartDocPrinter and EndDocPrinter */
    DWORD          job_len;         /* bytes written in this job */
    unsigned char  head[8];         /* first bytes of this job, to spot a query */
} PRINTER;

/* query -> the printer's answer */
static const struct {
    unsigned char q[3];
    size_t        qlen;
    unsigned char r[8];
    size_t        rlen;
} answers[] = {
    { { 0x1b, 0x76 },       2, { 0x00 },                               1 },
    { { 0x1d, 0x49, 0x42 }, 3, { 0x5f, 'S', 'A', 'N', 'E', 'I', 0x00 }, 7 },
    { { 0x1b, 0x5a },       2, { 'S', 'A', 'N', 'E', 'I', 0x00 },       6 },
};

static DWORD next_job_id = 1;

static BOOL fail(int err)
{
    errno = err;
    return FALSE;
}

static PRINTER *get_printer(HANDLE hPrinter)
{
    PRINTER *p = (PRINTER *)hPrinter;

    if (p == NULL || p->magic != MAGIC) {
        return NULL;
    }
    return p;
}

/* <printer folder>/<file>; 0 when the path does not fit */
static int make_path(char *out, size_t size, const PRINTER *p, const char *file)
{
    int n = snprintf(out, size, "%s/%s", p->dir, file);
    return (n > 0 && (size_t)n < size);
}

static void end_job(PRINTER *p)
{
    char   path[4200];
    size_t i;
    FILE  *fp;

    fclose(p->job);
    p->job = NULL;

    /* a job that is exactly one query leaves the answer for ReadPrinter */
    for (i = 0; i < sizeof(answers) / sizeof(answers[0]); i++) {
        if (p->job_len == answers[i].qlen && memcmp(p->head, answers[i].q, answers[i].qlen) == 0) {
            if (make_path(path, sizeof(path), p, REPLY_FILE) && (fp = fopen(path, "wb")) != NULL) {
                fwrite(answers[i].r, 1, answers[i].rlen, fp);
                fclose(fp);
            }
            break;
        }
    }
}

BOOL OpenPrinterA(const char *pPrinterName, HANDLE *phPrinter, void *pDefault)
{
    const char *root = getenv("WINSPOOL_DIR");
    PRINTER    *p;
    struct stat st;
    int         n;

    (void)pDefault;

    if (phPrinter == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }
    *phPrinter = NULL;

    if (pPrinterName == NULL || pPrinterName[0] == '\0' || strchr(pPrinterName, '/') != NULL ||
        strcmp(pPrinterName, ".") == 0 || strcmp(pPrinterName, "..") == 0 ||
        strlen(pPrinterName) >= sizeof(p->name)) {
        return fail(ERROR_INVALID_PRINTER_NAME);
    }
    if (root == NULL || root[0] == '\0') {
        root = "spool";
    }

    p = (PRINTER *)calloc(1, sizeof(PRINTER));
    if (p == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }
    strcpy(p->name, pPrinterName);
    n = snprintf(p->dir, sizeof(p->dir), "%s/%s", root, pPrinterName);
    if (n <= 0 || (size_t)n >= sizeof(p->dir) || stat(p->dir, &st) != 0 || !S_ISDIR(st.st_mode)) {
        free(p);
        return fail(ERROR_INVALID_PRINTER_NAME);
    }

    p->magic = MAGIC;
    *phPrinter = p;
    return TRUE;
}

BOOL ClosePrinter(HANDLE hPrinter)
{
    PRINTER *p = get_printer(hPrinter);

    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (p->job != NULL) {
        end_job(p);
    }
    p->magic = 0;
    free(p);
    return TRUE;
}

/* pDocInfo: DOC_INFO_1A, not used. Returns the job id, 0 on failure. */
DWORD StartDocPrinterA(HANDLE hPrinter, DWORD Level, void *pDocInfo)
{
    PRINTER *p = get_printer(hPrinter);
    char     path[4200];

    (void)pDocInfo;

    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (Level != 1) {
        return fail(ERROR_INVALID_LEVEL);
    }
    if (p->job != NULL) {
        return fail(ERROR_INVALID_PRINTER_STATE);
    }
    if (!make_path(path, sizeof(path), p, JOB_FILE) || (p->job = fopen(path, "ab")) == NULL) {
        return fail(ERROR_WRITE_FAULT);
    }
    p->job_len = 0;
    return next_job_id++;
}

BOOL EndDocPrinter(HANDLE hPrinter)
{
    PRINTER *p = get_printer(hPrinter);

    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (p->job == NULL) {
        return fail(ERROR_SPL_NO_STARTDOC);
    }
    end_job(p);
    return TRUE;
}

BOOL StartPagePrinter(HANDLE hPrinter)
{
    PRINTER *p = get_printer(hPrinter);

    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (p->job == NULL) {
        return fail(ERROR_SPL_NO_STARTDOC);
    }
    return TRUE;
}

BOOL EndPagePrinter(HANDLE hPrinter)
{
    return StartPagePrinter(hPrinter);
}

BOOL WritePrinter(HANDLE hPrinter, const void *pBuf, DWORD cbBuf, DWORD *pcWritten)
{
    PRINTER             *p = get_printer(hPrinter);
    const unsigned char *b = (const unsigned char *)pBuf;
    size_t               n;
    DWORD                i;

    if (pcWritten != NULL) {
        *pcWritten = 0;
    }
    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (p->job == NULL) {
        return fail(ERROR_SPL_NO_STARTDOC);
    }
    if (cbBuf > 0 && b == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }

    for (i = 0; i < cbBuf && p->job_len + i < sizeof(p->head); i++) {
        p->head[p->job_len + i] = b[i];
    }
    n = (cbBuf > 0) ? fwrite(b, 1, cbBuf, p->job) : 0;
    p->job_len += (DWORD)n;
    if (pcWritten != NULL) {
        *pcWritten = (DWORD)n;
    }
    if (n != cbBuf) {
        return fail(ERROR_WRITE_FAULT);
    }
    return TRUE;
}

/* Reads the pending answer; the bytes read are consumed, the rest stays for the next read. */
BOOL ReadPrinter(HANDLE hPrinter, void *pBuf, DWORD cbBuf, DWORD *pNoBytesRead)
{
    PRINTER      *p = get_printer(hPrinter);
    char          path[4200];
    unsigned char data[64];
    size_t        len, n;
    FILE         *fp;

    if (pNoBytesRead == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }
    *pNoBytesRead = 0;
    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (cbBuf > 0 && pBuf == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }
    if (!make_path(path, sizeof(path), p, REPLY_FILE) || (fp = fopen(path, "rb")) == NULL) {
        return TRUE;                                    /* nothing pending */
    }
    len = fread(data, 1, sizeof(data), fp);
    fclose(fp);

    n = (len < cbBuf) ? len : cbBuf;
    memcpy(pBuf, data, n);
    *pNoBytesRead = (DWORD)n;

    if (n < len) {
        if ((fp = fopen(path, "wb")) != NULL) {
            fwrite(data + n, 1, len - n, fp);
            fclose(fp);
        }
    } else {
        remove(path);
    }
    return TRUE;
}

BOOL GetPrinterA(HANDLE hPrinter, DWORD Level, void *pPrinter, DWORD cbBuf, DWORD *pcbNeeded)
{
    PRINTER         *p = get_printer(hPrinter);
    PRINTER_INFO_2A *pi;
    char             path[4200];
    char            *s;
    struct stat      st;
    size_t           need;

    if (pcbNeeded == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }
    *pcbNeeded = 0;
    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (Level != 2) {
        return fail(ERROR_INVALID_LEVEL);
    }

    /* the struct, then the strings it points to */
    need = sizeof(PRINTER_INFO_2A) + strlen(p->name) + 1 + sizeof(PORT_NAME);
    *pcbNeeded = (DWORD)need;
    if (pPrinter == NULL || cbBuf < need) {
        return fail(ERROR_INSUFFICIENT_BUFFER);
    }

    memset(pPrinter, 0, need);
    pi = (PRINTER_INFO_2A *)pPrinter;
    s  = (char *)pPrinter + sizeof(PRINTER_INFO_2A);

    pi->pPrinterName = s;
    strcpy(s, p->name);
    s += strlen(p->name) + 1;

    pi->pPortName = s;
    strcpy(s, PORT_NAME);

    pi->Attributes = PRINTER_ATTRIBUTE_LOCAL;
    if (make_path(path, sizeof(path), p, "offline") && stat(path, &st) == 0) {
        pi->Attributes |= PRINTER_ATTRIBUTE_WORK_OFFLINE;
    }
    return TRUE;
}

/* No job is ever pending: the bytes are "printed" (appended to jobs.bin) at once. */
BOOL EnumJobsA(HANDLE hPrinter, DWORD FirstJob, DWORD NoJobs, DWORD Level,
               void *pJob, DWORD cbBuf, DWORD *pcbNeeded, DWORD *pcReturned)
{
    PRINTER *p = get_printer(hPrinter);

    (void)FirstJob; (void)NoJobs; (void)pJob; (void)cbBuf;

    if (pcbNeeded == NULL || pcReturned == NULL) {
        return fail(ERROR_INVALID_PARAMETER);
    }
    *pcbNeeded  = 0;
    *pcReturned = 0;
    if (p == NULL) {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (Level != 1 && Level != 2 && Level != 3) {
        return fail(ERROR_INVALID_LEVEL);
    }
    return TRUE;
}
