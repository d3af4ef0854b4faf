/*
 * 替身：Windows 自身的 DLL（user32.dll、gdi32.dll、wininet.dll、imm32.dll、wtsapi32.dll）里程序用 DllImport 调用的函数。
 * 编成 lib<名字>.so 放在程序旁，Mono 找 "<名字>.dll" 时即找到它（各名字是同一个库）。
 * 像一台闲着的桌面那样回答：热键与键盘钩子登记成功但从不触发，按键无效果，DPI 为 96，屏幕大小取自 X 显示，网络已连接，
 * 会话只有本机控制台（没有远程桌面会话）。
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <uchar.h>
#include <unistd.h>

typedef int BOOL;
typedef void *HWND;
typedef void *HDC;

/* ---------- user32 ---------- */

BOOL RegisterHotKey(HWND hWnd, int id, unsigned int fsModifiers, unsigned int vk) { return 1; }

BOOL UnregisterHotKey(HWND hWnd, int id) { return 1; }

void keybd_event(uint8_t bVk, uint8_t bScan, uint32_t dwFlags, uintptr_t dwExtraInfo) { }

BOOL SetProcessDPIAware(void) { return 1; }

/* 键盘钩子：登记成功，没有人按键，回调从不被调用 */
void *SetWindowsHookEx(int idHook, void *lpfn, void *hMod, uint32_t dwThreadId) { return lpfn ? (void *)1 : 0; }

BOOL UnhookWindowsHookEx(void *hhk) { return hhk != 0; }

intptr_t CallNextHookEx(void *hhk, int nCode, intptr_t wParam, intptr_t lParam) { return 0; }

/* 整个屏幕的设备上下文，只作 GetDeviceCaps 的句柄 */
HDC GetDC(HWND hWnd) { return (HDC)1; }

intptr_t ReleaseDC(HWND hWnd, HDC hDC) { return 1; }

static HWND foreground;

HWND GetForegroundWindow(void) { return foreground; }

BOOL SetForegroundWindow(HWND hWnd)
{
    foreground = hWnd;
    return hWnd != 0;
}

/* 桌面上只有本进程的窗口，都属于它的主（界面）线程 */
uint32_t GetWindowThreadProcessId(HWND hWnd, uint32_t *lpdwProcessId)
{
    if (lpdwProcessId)
        *lpdwProcessId = (uint32_t)getpid();
    return (uint32_t)getpid();
}

/* ---------- gdi32 ---------- */

/* X 显示的屏幕大小；没有 X 时按 1024x768 */
static void screen_size(int *w, int *h)
{
    static int sw, sh;
    if (!sw) {
        sw = 1024;
        sh = 768;
        void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
        if (x11) {
            void *(*open_display)(const char *) = (void *(*)(const char *))dlsym(x11, "XOpenDisplay");
            int (*default_screen)(void *) = (int (*)(void *))dlsym(x11, "XDefaultScreen");
            int (*width)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayWidth");
            int (*height)(void *, int) = (int (*)(void *, int))dlsym(x11, "XDisplayHeight");
            int (*close_display)(void *) = (int (*)(void *))dlsym(x11, "XCloseDisplay");
            void *d = open_display ? open_display(0) : 0;
            if (d) {
                int s = default_screen(d);
                sw = width(d, s);
                sh = height(d, s);
                close_display(d);
            }
        }
    }
    *w = sw;
    *h = sh;
}

int GetDeviceCaps(HDC hdc, int index)
{
    int w, h;
    switch (index) {
    case 8:   /* HORZRES */
    case 118: /* DESKTOPHORZRES */
        screen_size(&w, &h);
        return w;
    case 10:  /* VERTRES */
    case 117: /* DESKTOPVERTRES */
        screen_size(&w, &h);
        return h;
    case 88:  /* LOGPIXELSX */
    case 90:  /* LOGPIXELSY */
        return 96;
    default:
        return 0;
    }
}

/* ---------- imm32 ---------- */

/* 桌面上只有一个输入上下文，记着输入法的开（中文）/关（英文）状态；没有窗口时没有上下文 */
static BOOL ime_open;

void *ImmGetContext(HWND hWnd) { return hWnd ? (void *)&ime_open : 0; }

BOOL ImmGetOpenStatus(void *hIMC) { return hIMC ? ime_open : 0; }

BOOL ImmSetOpenStatus(void *hIMC, BOOL fOpen)
{
    if (!hIMC)
        return 0;
    ime_open = fOpen != 0;
    return 1;
}

BOOL ImmReleaseContext(HWND hWnd, void *hIMC) { return hIMC != 0; }

/* ---------- wininet ---------- */

BOOL InternetGetConnectedState(int32_t *lpdwFlags, int32_t dwReserved)
{
    if (lpdwFlags)
        *lpdwFlags = 0x02; /* INTERNET_CONNECTION_LAN */
    return 1;
}

/* ---------- wtsapi32 ---------- */

typedef struct {
    int32_t SessionId;
    const char16_t *pWinStationName;
    int32_t State; /* 0 WTSActive，4 WTSDisconnected */
} WTS_SESSION_INFOW;

/* 本机的会话：0 号服务会话（未连接）与 1 号控制台会话（活动），没有 RDP-Tcp 之类的远程会话 */
BOOL WTSEnumerateSessions(void *hServer, uint32_t Reserved, uint32_t Version, WTS_SESSION_INFOW **ppSessionInfo, uint32_t *pCount)
{
    WTS_SESSION_INFOW *s;
    if (Version != 1 || !(s = malloc(2 * sizeof *s)))
        return 0;
    s[0] = (WTS_SESSION_INFOW){ 0, u"Services", 4 };
    s[1] = (WTS_SESSION_INFOW){ 1, u"Console", 0 };
    *ppSessionInfo = s;
    *pCount = 2;
    return 1;
}

void WTSFreeMemory(void *pMemory) { free(pMemory); }
