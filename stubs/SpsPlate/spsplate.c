/* Stand-in for one SPSLink force plate behind the Windows device APIs that 005's NativeMethods
   imports (kernel32, winusb, setupapi), which this machine lacks. Mono maps those three libraries
   to this one for the tests (ObraNex.dll.config). Errors go back through errno, which Mono keeps
   as the last Win32 error of an import declared with SetLastError.
   The plate lists one device path, answers commands with acks, and streams 1000 samples/s of
   four force channels in sample frames, in the unit the program reads: grams, so that an 80 kg
   athlete weighs 80000 (AthletMeasureModel divides by 1000). SpsPlate_Plug and SpsPlate_Load are test-only. */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_SEM_TIMEOUT 121
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define LINES 10
#define CHANNELS 4
#define SUBFRAME (10 + 4 * CHANNELS)
#define DEV ((void *)0x5350)
#define IFACE ((void *)0x5351)
#define DEVINFO ((void *)0x5352)

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } guid_t;
typedef struct { uint32_t cbSize; guid_t guid; uint32_t flags; void *reserved; } if_data_t;
typedef struct { int32_t type; uint8_t id; uint16_t maxPacket; uint8_t interval; } pipe_info_t;

/* The plate's device interface class, the value of the appSettings key SPSLinkTreiberGuid. */
static const guid_t plateGuid = { 0xe0183c0d, 0x200f, 0x4830, { 0x95, 0x12, 0xdd, 0x56, 0x32, 0x88, 0x39, 0x99 } };
static const char devPath[] = "\\\\?\\spsplate#0#{e0183c0d-200f-4830-9512-dd5632883999}";

static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;
static int plugged = 1, opened;
static uint8_t queue[16384];
static int queued;
static double t0;            /* ms at which sample number base was due */
static int64_t base, next;   /* sample clock and next sample number to send */
static uint32_t inTimeout = 600;
static uint16_t blockNr;
static float *load, zero[CHANNELS];
static int loadLines, played;

static double nowMs(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static int64_t clockNr(void) { return base + (int64_t)(nowMs() - t0); }

static uint32_t crc32(const uint8_t *p, int n)
{
    uint32_t c = 0xFFFFFFFF;
    while (n--) {
        c ^= *p++;
        for (int k = 0; k < 8; k++) c = (c & 1) ? 0xEDB88320 ^ (c >> 1) : c >> 1;
    }
    return ~c;
}

/* Appends a frame of the given type around payload to the IN queue. */
static void putFrame(uint8_t type, const uint8_t *payload, uint16_t len)
{
    uint8_t *f = queue + queued;
    uint16_t recv = 0, send = 0xFFFF;
    memcpy(f, "<SPS", 4);
    memcpy(f + 8, &recv, 2);
    memcpy(f + 10, &send, 2);
    memcpy(f + 12, &blockNr, 2);
    blockNr++;
    f[14] = 1;
    f[15] = type;
    memcpy(f + 16, &len, 2);
    memcpy(f + 18, payload, len);
    memcpy(f + 18 + len, "sps>", 4);
    uint32_t crc = crc32(f + 8, len + 14);
    memcpy(f + 4, &crc, 4);
    queued += len + 22;
}

static void putSamples(void)
{
    uint8_t p[2 + LINES * (2 + SUBFRAME)];
    p[0] = 0;
    p[1] = LINES;
    for (int i = 0; i < LINES; i++) {
        uint16_t off = i * SUBFRAME;
        uint8_t *s = p + 2 + 2 * LINES + off;
        const float *f = loadLines == 0 ? zero : load + CHANNELS * (played < loadLines ? played : loadLines - 1);
        memcpy(p + 2 + 2 * i, &off, 2);
        s[0] = 0x0A;
        memcpy(s + 1, &next, 8);
        s[9] = CHANNELS;
        memcpy(s + 10, f, 4 * CHANNELS);
        next++;
        played++;
    }
    putFrame(5, p, sizeof p);
}

static void putInfoAck(void)
{
    uint8_t p[4 + 256] = { 0 };
    uint32_t code = 3002;
    float geo[4] = { 0.6f, 0.4f, 0.53f, 0.33f }, one = 1;
    memcpy(p, &code, 4);
    for (int i = 0; i < 16; i++) memcpy(p + 4 + 64 + 4 * i, &one, 4);
    memcpy(p + 4 + 128, geo, sizeof geo);
    p[4 + 157] = 1;
    memcpy(p + 4 + 160, "SpsPlate stand-in", 17);
    putFrame(6, p, sizeof p);
}

static void command(uint32_t code, const uint8_t *par, int len)
{
    uint8_t ack[12];
    uint16_t ackLen = 4;
    memcpy(ack, &code, 4);
    if (code == 3002) {
        putInfoAck();
        return;
    }
    if (code == 2001) {
        int64_t start = 0;
        if (len >= 8) memcpy(&start, par, 8);
        base = next = start;
        t0 = nowMs();
    } else if (code == 2003 && len >= 4) {
        int32_t step;
        memcpy(&step, par, 4);
        base += step;
    } else if (code == 3003) {
        int64_t counter = clockNr();
        memcpy(ack + 4, &counter, 8);
        ackLen = 12;
    }
    putFrame(6, ack, ackLen);
}

void SpsPlate_Plug(int present) { plugged = present; }

/* The plate plays these lines (CHANNELS forces in grams each) from its next sample on, then holds the last. */
void SpsPlate_Load(const float *lines, int n)
{
    pthread_mutex_lock(&mx);
    free(load);
    load = malloc(sizeof(float) * CHANNELS * n);
    memcpy(load, lines, sizeof(float) * CHANNELS * n);
    loadLines = n;
    played = 0;
    pthread_mutex_unlock(&mx);
}

void *SetupDiGetClassDevsW(const guid_t *guid, void *enumerator, void *hwnd, uint32_t flags)
{
    return DEVINFO;
}

int SetupDiEnumDeviceInterfaces(void *set, void *devInfo, const guid_t *guid, uint32_t index, if_data_t *data)
{
    if (set != DEVINFO || !plugged || index > 0 || memcmp(guid, &plateGuid, sizeof plateGuid) != 0) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    data->guid = plateGuid;
    data->flags = 1;
    return 1;
}

int SetupDiGetDeviceInterfaceDetailW(void *set, if_data_t *data, uint8_t *detail, uint32_t size, uint32_t *required, void *devInfo)
{
    uint32_t need = 4 + 2 * sizeof devPath;
    if (required) *required = need;
    if (detail == NULL || size < need) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    for (unsigned i = 0; i < sizeof devPath; i++) {
        uint16_t c = (uint8_t)devPath[i];
        memcpy(detail + 4 + 2 * i, &c, 2);
    }
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *set) { return 1; }

void *CreateFileW(const uint16_t *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *templ)
{
    unsigned i = 0;
    while (plugged && i < sizeof devPath && name[i] == (uint8_t)devPath[i]) i++;
    if (i < sizeof devPath) {
        errno = ERROR_FILE_NOT_FOUND;
        return (void *)-1;
    }
    pthread_mutex_lock(&mx);
    opened = 1;
    queued = 0;
    base = next = 0;
    t0 = nowMs();
    pthread_mutex_unlock(&mx);
    errno = 0;
    return DEV;
}

int CancelIoEx(void *h, void *overlapped) { return 1; }

int CloseHandle(void *h)
{
    if (h == DEV) opened = 0;
    return 1;
}

int WinUsb_Initialize(void *dev, void **iface)
{
    if (dev != DEV || !opened) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    *iface = IFACE;
    return 1;
}

int WinUsb_Free(void *iface) { return 1; }

int WinUsb_QueryInterfaceSettings(void *iface, uint8_t alt, uint8_t *desc)
{
    const uint8_t d[9] = { 9, 4, 0, 0, 2, 0xFF, 0, 0, 0 };
    if (iface != IFACE || alt != 0) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    memcpy(desc, d, 9);
    return 1;
}

int WinUsb_QueryPipe(void *iface, uint8_t alt, uint8_t index, pipe_info_t *info)
{
    if (iface != IFACE || alt != 0 || index > 1) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    info->type = 2;
    info->id = index == 0 ? 0x01 : 0x81;
    info->maxPacket = 512;
    info->interval = 0;
    return 1;
}

int WinUsb_SetPipePolicy(void *iface, uint8_t pipe, uint32_t type, uint32_t len, const void *value)
{
    if (iface != IFACE) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (pipe == 0x81 && type == 3 && len >= 4) memcpy(&inTimeout, value, 4);
    return 1;
}

/* Drops what the plate has queued but not yet delivered. */
int WinUsb_FlushPipe(void *iface, uint8_t pipe)
{
    pthread_mutex_lock(&mx);
    if (pipe == 0x81) {
        queued = 0;
        next = clockNr();
    }
    pthread_mutex_unlock(&mx);
    return 1;
}

/* Takes one whole command frame: start and end token, addresses and CRC checked. */
int WinUsb_WritePipe(void *iface, uint8_t pipe, const uint8_t *buf, uint32_t len, uint32_t *sent, void *overlapped)
{
    uint16_t dataLen, recv, send;
    uint32_t crc, code;
    if (iface != IFACE || !opened || pipe != 0x01) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    *sent = len;
    if (len < 22) return 1;
    memcpy(&dataLen, buf + 16, 2);
    memcpy(&recv, buf + 8, 2);
    memcpy(&send, buf + 10, 2);
    memcpy(&crc, buf + 4, 4);
    if (memcmp(buf, "<SPS", 4) != 0 || len < 22u + dataLen || memcmp(buf + 18 + dataLen, "sps>", 4) != 0
        || recv != 0 || send != 0xFFFF || crc != crc32(buf + 8, dataLen + 14) || buf[15] != 2 || dataLen < 4)
        return 1;
    memcpy(&code, buf + 18, 4);
    pthread_mutex_lock(&mx);
    if (queued < (int)sizeof queue - 600) command(code, buf + 22, dataLen - 4);
    pthread_mutex_unlock(&mx);
    return 1;
}

/* Blocks until the plate has something to send (an ack, or LINES samples due by the clock), at
   most the IN pipe's transfer timeout. */
int WinUsb_ReadPipe(void *iface, uint8_t pipe, uint8_t *buf, uint32_t len, uint32_t *got, void *overlapped)
{
    *got = 0;
    if (iface != IFACE || !opened || pipe != 0x81) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    double deadline = nowMs() + inTimeout;
    pthread_mutex_lock(&mx);
    for (;;) {
        while (clockNr() - next >= LINES && queued < (int)sizeof queue - 512) putSamples();
        if (queued > 0 || nowMs() >= deadline) break;
        pthread_mutex_unlock(&mx);
        struct timespec pause = { 0, 1000000 };
        nanosleep(&pause, NULL);
        pthread_mutex_lock(&mx);
    }
    uint32_t n = queued < (int)len ? (uint32_t)queued : len;
    memcpy(buf, queue, n);
    memmove(queue, queue + n, queued - n);
    queued -= n;
    pthread_mutex_unlock(&mx);
    *got = n;
    if (n == 0) {
        errno = ERROR_SEM_TIMEOUT;
        return 0;
    }
    return 1;
}
