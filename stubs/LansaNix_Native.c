/*
 * LansaNix_Native.c - a stand-in for the native HTML UI engine.
 *
 * The real engine can't be had here and is not rebuilt. This file is built into
 * libLansaNix_Native.so for the tests and the example:
 *
 *   cc -shared -fPIC -std=c99 -Wall -O2 -o libLansaNix_Native.so stubs/LansaNix_Native.c
 *
 * It exports every entry point named in src/Mobile/LansaNix_NativePINVOKE_Android.cs, with
 * plain behaviour computed only from what it is given (no page is ever rendered), plus a few
 * StandIn_* entry points through which tests play the part of the page and of the device.
 *
 * Its licence check refuses every key: InitializeUISystem never creates a system. The only
 * way to get one is StandIn_NewUISystem, which the library itself never calls.
 *
 * ABI: every handle is a pointer to one of the structs below; a C# bool is a 4-byte int (in
 * exports and in callbacks); enums are int. String results are fresh malloc'd copies (the
 * marshaller frees them); wide-string results are UTF-32 wchar_t strings kept by the view.
 * The last argument of every director callback is the pointer of the connected object.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <wchar.h>

enum { SEV_TRACE, SEV_DEBUG, SEV_INFO, SEV_WARNING, SEV_ASSERT_FAILURE, SEV_ERROR };
enum { SE_SUCCESS = 0, SE_INTERNAL_ERROR = 1, SE_INVALID_KEY = 2 };
enum { VE_INVALID_PATH = 4 };
enum { VIS_TAKE_ALL = 0, VIS_TAKE_NONE = 1, VIS_TRANSPARENT = 2 };
enum { ANSWER_NONE, ANSWER_ALLOW, ANSWER_DENY, ANSWER_REDIRECT };
enum { SIGNAL_NONE, SIGNAL_SUCCESS, SIGNAL_FAILURE };
enum { LOAD_PLAIN, LOAD_RELOAD, LOAD_HISTORY };
enum { VT_STRING = 5 };

typedef void (*ArgumentNullCallback)(const char *message, const char *paramName);
typedef void (*ManagedCallback)(unsigned binderId, int callbackId, void *data, double requestId);
typedef void (*BindingsCallback)(unsigned binderId, int frameId, int isMainFrame);

/* ---- records ---------------------------------------------------------------------------- */

typedef struct { int unused; } SystemSettings;
typedef struct { int code; char *text; } ErrorRecord;          /* SystemError and ViewError */
typedef struct {
    int showImmediately, initialInputState, width, height, x, y, supportClickThrough, isTransparent;
} ViewInfo;

/* ---- director objects -------------------------------------------------------------------- */

typedef struct {
    int connected;
    void (*systemReady)(void *id);
    void (*onError)(void *systemError, void *id);
    void (*keyboard)(int visible, void *id);
} EventListener;

typedef struct {
    int connected;
    void (*readFile)(const char *url, void *resourceResponse, void *id);
} FileHandler;

typedef struct {
    int connected;
    void (*writeLog)(int severity, const char *message, unsigned length, void *id);
    void (*assertion)(const char *message, void *id);
} LogHandler;

/* The 12 view-listener slots, in director_connect order. */
typedef void (*ReleaseFn)(void *id);
typedef void (*ViewCreatedFn)(void *view, void *id);
typedef void (*FrameFn)(int frameId, const char *path, int isMainFrame, void *id);
typedef void (*FailLoadFn)(int frameId, const char *path, int isMainFrame, const char *error, void *id);
typedef void (*URLRequestFn)(const char *url, void *urlResponse, void *id);
typedef void (*ViewErrorFn)(void *viewError, void *id);
typedef void (*ScriptMessageFn)(int level, const char *message, const char *sourceId, int line, void *id);
typedef void (*CallbackFn)(const char *eventName, void *arguments, void *id);
typedef void (*JSMessageFn)(const char *message, const char *defaultPrompt, const char *frameUrl,
                            int messageType, void *id);
typedef void (*TouchFn)(int fingerId, int phase, int x, int y, void *id);

typedef struct {
    int connected, deleted, refs;
    ReleaseFn release;
    ViewCreatedFn viewCreated;
    FrameFn finishLoad;
    FailLoadFn failLoad;
    URLRequestFn urlRequest;
    FrameFn readyForBindings, bindingsReleased;
    ViewErrorFn onError;
    ScriptMessageFn scriptMessage;
    CallbackFn callback;
    JSMessageFn jsMessage;
    TouchFn touch;
} ViewListener;

/* A listener gets a call only when it exists, is connected and was not deleted. */
#define LISTENER_CALL(l, slot, ...) \
    do { if ((l) && (l)->connected && !(l)->deleted && (l)->slot) (l)->slot(__VA_ARGS__, (void *)(l)); } while (0)

/* ---- engine objects ---------------------------------------------------------------------- */

typedef struct { int answer; char *redirect; } URLResponse;
typedef struct { unsigned char *buffer; unsigned size; int signal; } ResourceResponse;

typedef struct { char *name; ManagedCallback fn; int id; } Handler;

struct View;
typedef struct {
    struct View *view;
    BindingsCallback readyCb, releasedCb;
    unsigned readyBinderId, releasedBinderId;
} DotNetBinder;

struct UISystem;
typedef struct View {
    struct UISystem *system;
    ViewListener *listener;
    unsigned id;
    int width, height, x, y, shown, inputState, transparent, clickThrough, intercept;
    int destroyed, bound, loadedEverything;
    char *currentPath;                                  /* UTF-8, NULL when no page */
    wchar_t *wCurrent, *wRequested, *wLoaded, *wFailed;  /* NULL when unset */
    char **history;
    int historyCount, historyIndex;
    Handler *handlers;
    int handlerCount;
    unsigned char *received;                            /* what the page last received */
    unsigned receivedSize;
    DotNetBinder binder;
} View;

typedef struct UISystem {
    EventListener *listener;
    LogHandler *logHandler;
    FileHandler *fileHandler;
    int logSeverity, ready, uninitialized;
    View **views;
    int viewCount;
} UISystem;

static ArgumentNullCallback g_argumentNull;
static unsigned g_nextViewId = 1;
static const wchar_t EMPTY_W[] = L"";

/* ---- helpers ----------------------------------------------------------------------------- */

/* Allocation failure is fatal here (never 0-byte blocks, so NULL always means failure). */
static void *checked(void *p) { if (!p) abort(); return p; }
static void *xmalloc(size_t n) { return checked(malloc(n ? n : 1)); }
static void *xcalloc(size_t n) { return checked(calloc(1, n ? n : 1)); }
static void *xrealloc(void *p, size_t n) { return checked(realloc(p, n ? n : 1)); }

static const char *nz(const char *s) { return s ? s : ""; }

static char *dupstr(const char *s)
{
    size_t n;
    char *p;
    if (!s) return NULL;
    n = strlen(s) + 1;
    p = xmalloc(n);
    memcpy(p, s, n);
    return p;
}

static void replace_string(char **slot, const char *value)
{
    char *copy = dupstr(value);
    free(*slot);
    *slot = copy;
}

/* Hand-written UTF-8 -> UTF-32 decoder; malformed input becomes U+FFFD. */
static wchar_t *widen(const char *s)
{
    const unsigned char *u = (const unsigned char *)s;
    size_t n = strlen(s), i = 0, o = 0;
    wchar_t *w = xmalloc((n + 1) * sizeof(wchar_t));
    while (i < n) {
        unsigned c = u[i], need, min, cp;
        size_t k;
        if (c < 0x80) { w[o++] = (wchar_t)c; i++; continue; }
        if ((c & 0xE0) == 0xC0) { need = 1; min = 0x80; cp = c & 0x1F; }
        else if ((c & 0xF0) == 0xE0) { need = 2; min = 0x800; cp = c & 0x0F; }
        else if ((c & 0xF8) == 0xF0) { need = 3; min = 0x10000; cp = c & 0x07; }
        else { w[o++] = (wchar_t)0xFFFD; i++; continue; }
        for (k = 1; k <= need && i + k < n && (u[i + k] & 0xC0) == 0x80; k++)
            cp = (cp << 6) | (u[i + k] & 0x3F);
        if (k <= need || cp < min || cp > 0x10FFFF || (cp >= 0xD800 && cp <= 0xDFFF))
            w[o++] = (wchar_t)0xFFFD;
        else
            w[o++] = (wchar_t)cp;
        i += k;
    }
    w[o] = 0;
    return w;
}

static void set_wide(wchar_t **slot, const char *utf8)
{
    wchar_t *w = utf8 ? widen(utf8) : NULL;
    free(*slot);
    *slot = w;
}

static const wchar_t *wide_or_empty(const wchar_t *w) { return w ? w : EMPTY_W; }

static char *vformat(const char *fmt, va_list ap)
{
    va_list copy;
    int n;
    char *s;
    va_copy(copy, ap);
    n = vsnprintf(NULL, 0, fmt, copy);
    va_end(copy);
    if (n < 0) n = 0;
    s = xmalloc((size_t)n + 1);
    vsnprintf(s, (size_t)n + 1, fmt, ap);
    return s;
}

#define SEV_ASSERT_CALL (-1)                            /* write_log: Assert, not WriteLog */

/* One log line (only when severity passes the filter), or one Assert (never filtered). */
static void write_log(LogHandler *lh, int minSeverity, int severity, const char *fmt, ...)
{
    va_list ap;
    char *msg;
    int isAssert = severity == SEV_ASSERT_CALL;
    if (!lh || !lh->connected || (isAssert ? !lh->assertion : !lh->writeLog)) return;
    if (!isAssert && severity < minSeverity) return;
    va_start(ap, fmt);
    msg = vformat(fmt, ap);
    va_end(ap);
    if (isAssert) lh->assertion(msg, lh);
    else lh->writeLog(severity, msg, (unsigned)strlen(msg), lh);
    free(msg);
}

/* Logs through the system's handler at its filter; "log" itself would clash with the C builtin. */
#define log_line(sys, severity, ...) write_log((sys)->logHandler, (sys)->logSeverity, (severity), __VA_ARGS__)
#define VLOG(...) log_line(v->system, SEV_INFO, __VA_ARGS__)      /* an Info line of view v */
#define engine_assert(sys, ...) write_log((sys)->logHandler, SEV_TRACE, SEV_ASSERT_CALL, __VA_ARGS__)

static void raise_argument_null(const char *message, const char *paramName)
{
    if (g_argumentNull) g_argumentNull(message, paramName);
}

/* True (after asserting) when the view may not be used any more. */
static int view_dead(View *v)
{
    if (!v) return 1;
    if (v->destroyed) {
        engine_assert(v->system, "View %u used after Destroy", v->id);
        return 1;
    }
    return 0;
}

static void listener_unref(ViewListener *l)
{
    if (l && --l->refs == 0) free(l);
}

/* ---- pending exception ------------------------------------------------------------------- */

void SWIGRegisterArgumentNullCallback_LansaNix_Native(ArgumentNullCallback cb) { g_argumentNull = cb; }

/* ---- SystemSettings, SystemError, ViewError, ViewInfo ------------------------------------ */

void *new_SystemSettings(void) { return xcalloc(sizeof(SystemSettings)); }
void delete_SystemSettings(void *self) { free(self); }

static void error_delete(void *self) { if (self) free(((ErrorRecord *)self)->text); free(self); }
static void error_set_text(void *self, const char *v) { if (self) replace_string(&((ErrorRecord *)self)->text, v); }
static char *error_get_text(void *self) { return self ? dupstr(((ErrorRecord *)self)->text) : NULL; }
static ErrorRecord *error_new(int code, const char *text)
{
    ErrorRecord *e = xcalloc(sizeof *e);
    e->code = code;
    e->text = dupstr(text);
    return e;
}

#define ERROR_RECORD(T)                                                                          \
    void *new_##T(void) { return xcalloc(sizeof(ErrorRecord)); }                                 \
    void delete_##T(void *self) { error_delete(self); }                                          \
    void T##_ErrorCode_set(void *self, int value) { if (self) ((ErrorRecord *)self)->code = value; } \
    int T##_ErrorCode_get(void *self) { return self ? ((ErrorRecord *)self)->code : 0; }         \
    void T##_Error_set(void *self, const char *value) { error_set_text(self, value); }           \
    char *T##_Error_get(void *self) { return error_get_text(self); }

ERROR_RECORD(SystemError)
ERROR_RECORD(ViewError)

void *new_ViewInfo(void) { return xcalloc(sizeof(ViewInfo)); }
void delete_ViewInfo(void *self) { free(self); }

#define VIEWINFO_FIELD(Name, field, type)                                                      \
    void ViewInfo_##Name##_set(void *self, type value) { if (self) ((ViewInfo *)self)->field = value; } \
    type ViewInfo_##Name##_get(void *self) { return self ? ((ViewInfo *)self)->field : 0; }

VIEWINFO_FIELD(ShowImmediately, showImmediately, int)
VIEWINFO_FIELD(InitialInputState, initialInputState, int)
VIEWINFO_FIELD(Width, width, int)
VIEWINFO_FIELD(Height, height, int)
VIEWINFO_FIELD(X, x, int)
VIEWINFO_FIELD(Y, y, int)
VIEWINFO_FIELD(SupportClickThrough, supportClickThrough, int)
VIEWINFO_FIELD(IsTransparent, isTransparent, int)

/* ---- directors ---------------------------------------------------------------------------- */

void *new_EventListener(void) { return xcalloc(sizeof(EventListener)); }
void delete_EventListener(void *self) { free(self); }
void EventListener_director_connect(void *self, void (*systemReady)(void *),
                                    void (*onError)(void *, void *), void (*keyboard)(int, void *))
{
    EventListener *l = self;
    if (!l) return;
    l->systemReady = systemReady;
    l->onError = onError;
    l->keyboard = keyboard;
    l->connected = 1;
}

void *new_FileHandler(void) { return xcalloc(sizeof(FileHandler)); }
void delete_FileHandler(void *self) { free(self); }
void FileHandler_director_connect(void *self, void (*readFile)(const char *, void *, void *))
{
    FileHandler *f = self;
    if (!f) return;
    f->readFile = readFile;
    f->connected = 1;
}

void *new_ILogHandler(void) { return xcalloc(sizeof(LogHandler)); }
void delete_ILogHandler(void *self) { free(self); }
void ILogHandler_director_connect(void *self, void (*writeLog)(int, const char *, unsigned, void *),
                                  void (*assertion)(const char *, void *))
{
    LogHandler *h = self;
    if (!h) return;
    h->writeLog = writeLog;
    h->assertion = assertion;
    h->connected = 1;
}

static void *listener_new(void)
{
    ViewListener *l = xcalloc(sizeof *l);
    l->refs = 1;                                        /* the owner's reference */
    return l;
}

#define DIRECTOR_PARAMS ReleaseFn d0, ViewCreatedFn d1, FrameFn d2, FailLoadFn d3, URLRequestFn d4, \
    FrameFn d5, FrameFn d6, ViewErrorFn d7, ScriptMessageFn d8, CallbackFn d9, JSMessageFn d10, TouchFn d11
#define DIRECTOR_ARGS d0, d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11

static void listener_connect(ViewListener *l, DIRECTOR_PARAMS)
{
    if (!l) return;
    l->release = d0; l->viewCreated = d1; l->finishLoad = d2; l->failLoad = d3;
    l->urlRequest = d4; l->readyForBindings = d5; l->bindingsReleased = d6; l->onError = d7;
    l->scriptMessage = d8; l->callback = d9; l->jsMessage = d10; l->touch = d11;
    l->connected = 1;
}

void *new_ViewListenerBase(void) { return listener_new(); }
void ViewListenerBase_director_connect(void *self, DIRECTOR_PARAMS) { listener_connect(self, DIRECTOR_ARGS); }

void *new_ViewListener(void) { return listener_new(); }
void *ViewListener_SWIGUpcast(void *self) { return self; }
void ViewListener_director_connect(void *self, DIRECTOR_PARAMS) { listener_connect(self, DIRECTOR_ARGS); }

/* Views may still point at the listener: mark it (no more calls), free it with its last view. */
void delete_ViewListener(void *self)
{
    ViewListener *l = self;
    if (!l || l->deleted) return;
    l->deleted = 1;
    listener_unref(l);
}

void delete_ViewListenerBase(void *self) { delete_ViewListener(self); }

/* ---- system -------------------------------------------------------------------------------- */

/* The only way to a system: for tests and tries, the library never calls it. */
void *StandIn_NewUISystem(void *listener, int logSeverity, void *logHandler, void *fileHandler)
{
    UISystem *s = xcalloc(sizeof *s);
    s->listener = listener;
    s->logSeverity = logSeverity;
    s->logHandler = logHandler;
    s->fileHandler = fileHandler;
    return s;
}

static void *initialize(const char *key, void *settings, void *listener, int logSeverity,
                        void *logHandler, void *fileHandler)
{
    EventListener *el = listener;
    ErrorRecord *err;
    (void)key;                                          /* no key ever passes */
    (void)fileHandler;
    if (!settings) {
        raise_argument_null("SystemSettings const & is null", "settings");
        return NULL;
    }
    err = error_new(SE_INVALID_KEY, "Invalid license key");
    if (el && el->connected && el->onError) el->onError(err, el);
    write_log(logHandler, logSeverity, SEV_ERROR, "%s", err->text);
    error_delete(err);
    return NULL;
}

void *InitializeUISystem__SWIG_0(const char *key, void *settings, void *listener, int logSeverity,
                                 void *logHandler, void *fileHandler)
{
    return initialize(key, settings, listener, logSeverity, logHandler, fileHandler);
}

void *InitializeUISystem__SWIG_1(const char *key, void *settings, void *listener, int logSeverity,
                                 void *logHandler, void *fileHandler, void *allocator)
{
    (void)allocator;
    return initialize(key, settings, listener, logSeverity, logHandler, fileHandler);
}

void UISystem_Update(void *self)
{
    UISystem *s = self;
    if (!s || s->ready) return;
    s->ready = 1;
    if (s->listener && s->listener->connected && s->listener->systemReady)
        s->listener->systemReady(s->listener);
}

void StandIn_Keyboard(void *system, int visible)
{
    UISystem *s = system;
    if (s && s->listener && s->listener->connected && s->listener->keyboard)
        s->listener->keyboard(visible, s->listener);
}

/* ---- views: bindings ------------------------------------------------------------------------ */

static void forget_handlers(View *v)
{
    int i;
    for (i = 0; i < v->handlerCount; i++) free(v->handlers[i].name);
    free(v->handlers);
    v->handlers = NULL;
    v->handlerCount = 0;
}

static void release_bindings(View *v)
{
    char *path = dupstr(nz(v->currentPath));
    v->bound = 0;
    LISTENER_CALL(v->listener, bindingsReleased, 0, path, 1);
    if (v->binder.releasedCb) v->binder.releasedCb(v->binder.releasedBinderId, 0, 1);
    forget_handlers(v);
    free(path);
}

static void add_handler(View *v, const char *name, ManagedCallback fn, int id)
{
    v->handlers = xrealloc(v->handlers, (size_t)(v->handlerCount + 1) * sizeof(Handler));
    v->handlers[v->handlerCount].name = dupstr(nz(name));
    v->handlers[v->handlerCount].fn = fn;
    v->handlers[v->handlerCount].id = id;
    v->handlerCount++;
}

static void set_received(View *v, const unsigned char *data, unsigned size)
{
    free(v->received);
    v->received = NULL;
    v->receivedSize = data ? size : 0;
    if (v->receivedSize) {
        v->received = xmalloc(size);
        memcpy(v->received, data, size);
    }
}

/* ---- views: loading -------------------------------------------------------------------------- */

static void history_push(View *v, const char *url)
{
    int i;
    for (i = v->historyIndex + 1; i < v->historyCount; i++) free(v->history[i]);
    v->historyCount = v->historyIndex + 1;
    v->history = xrealloc(v->history, (size_t)(v->historyCount + 1) * sizeof(char *));
    v->history[v->historyCount++] = dupstr(url);
    v->historyIndex = v->historyCount - 1;
}

/* Loads path; mode LOAD_HISTORY moves the history index to target on success. */
static void load(View *v, const char *path, int mode, int target)
{
    URLResponse *ur;
    ResourceResponse *rr;
    FileHandler *fh = v->system->fileHandler;
    const char *reason = NULL;
    char *url;

    set_wide(&v->wRequested, path);
    if (!path || !*path) {
        ErrorRecord *err = error_new(VE_INVALID_PATH, "Invalid path");
        LISTENER_CALL(v->listener, onError, err);
        error_delete(err);
        return;
    }
    url = dupstr(path);

    if (v->intercept) {
        ur = xcalloc(sizeof *ur);
        LISTENER_CALL(v->listener, urlRequest, url, ur);
        if (ur->answer == ANSWER_DENY) {
            reason = "Request denied";
        } else if (ur->answer == ANSWER_REDIRECT && ur->redirect) {
            free(url);
            url = dupstr(ur->redirect);
        }
        free(ur->redirect);
        free(ur);
        if (v->destroyed) goto done;
    }

    rr = xcalloc(sizeof *rr);
    if (!reason) {
        if (fh && fh->connected && fh->readFile) fh->readFile(url, rr, fh);
        if (v->destroyed) goto free_response;
        if (rr->signal == SIGNAL_FAILURE) reason = "ReadFile failed";
        else if (rr->signal == SIGNAL_NONE) reason = "No response";
    }

    if (reason) {
        set_wide(&v->wFailed, url);
        v->loadedEverything = 0;
        LISTENER_CALL(v->listener, failLoad, 0, url, 1, reason);
        goto free_response;
    }

    if (v->bound) {
        release_bindings(v);
        if (v->destroyed) goto free_response;
    }
    replace_string(&v->currentPath, url);
    set_wide(&v->wCurrent, url);
    set_wide(&v->wLoaded, url);
    if (mode == LOAD_PLAIN) history_push(v, url);
    else if (mode == LOAD_HISTORY) v->historyIndex = target;
    v->loadedEverything = 1;
    VLOG("Loaded %s (%u bytes)", url, rr->size);
    LISTENER_CALL(v->listener, finishLoad, 0, url, 1);
    if (v->destroyed) goto free_response;
    v->bound = 1;
    LISTENER_CALL(v->listener, readyForBindings, 0, url, 1);
    if (v->destroyed) goto free_response;
    if (v->binder.readyCb) v->binder.readyCb(v->binder.readyBinderId, 0, 1);

free_response:
    free(rr->buffer);
    free(rr);
done:
    free(url);
}

/* Loads history entry target (a copy, since the history may change meanwhile). */
static void load_history(View *v, int target)
{
    char *path = dupstr(v->history[target]);
    load(v, path, LOAD_HISTORY, target);
    free(path);
}

/* ---- system: views ---------------------------------------------------------------------------- */

static void destroy_view(View *v)
{
    if (v->bound) release_bindings(v);
    if (v->destroyed) return;                           /* destroyed from a released callback */
    v->destroyed = 1;
    if (v->listener && v->listener->connected && !v->listener->deleted && v->listener->release)
        v->listener->release(v->listener);
}

void UISystem_CreateView(void *self, void *info, const char *path, void *listener)
{
    UISystem *s = self;
    ViewInfo *vi = info;
    View *v;
    if (!vi) {
        raise_argument_null("ViewInfo const & is null", "info");
        return;
    }
    if (!s) return;
    if (s->uninitialized) {
        engine_assert(s, "CreateView after Uninitialize");
        return;
    }
    v = xcalloc(sizeof *v);
    v->system = s;
    v->listener = listener;
    if (v->listener) v->listener->refs++;
    v->id = g_nextViewId++;
    v->width = vi->width;
    v->height = vi->height;
    v->x = vi->x;
    v->y = vi->y;
    v->shown = vi->showImmediately;
    v->inputState = vi->initialInputState;
    v->transparent = vi->isTransparent;
    v->clickThrough = vi->supportClickThrough;
    v->historyIndex = -1;
    v->binder.view = v;
    s->views = xrealloc(s->views, (size_t)(s->viewCount + 1) * sizeof(View *));
    s->views[s->viewCount++] = v;
    LISTENER_CALL(v->listener, viewCreated, v);
    if (!v->destroyed) load(v, path, LOAD_PLAIN, 0);
}

int UISystem_Uninitialize(void *self)
{
    UISystem *s = self;
    int i;
    if (!s || s->uninitialized) return 0;
    s->uninitialized = 1;
    for (i = 0; i < s->viewCount; i++)
        if (!s->views[i]->destroyed) destroy_view(s->views[i]);
    return 1;
}

void delete_UISystem(void *self)
{
    UISystem *s = self;
    int i, j;
    if (!s) return;
    for (i = 0; i < s->viewCount; i++) {
        View *v = s->views[i];
        forget_handlers(v);
        for (j = 0; j < v->historyCount; j++) free(v->history[j]);
        free(v->history);
        free(v->currentPath);
        free(v->wCurrent);
        free(v->wRequested);
        free(v->wLoaded);
        free(v->wFailed);
        free(v->received);
        listener_unref(v->listener);
        free(v);
    }
    free(s->views);
    free(s);
}

/* ---- URLResponse, ResourceResponse ------------------------------------------------------------- */

void delete_URLResponse(void *self) { if (self) free(((URLResponse *)self)->redirect); free(self); }
void URLResponse_AllowRequest(void *self) { if (self) ((URLResponse *)self)->answer = ANSWER_ALLOW; }
void URLResponse_DenyRequest(void *self) { if (self) ((URLResponse *)self)->answer = ANSWER_DENY; }
void URLResponse_RedirectRequest(void *self, const char *newURL)
{
    URLResponse *r = self;
    if (!r) return;
    r->answer = ANSWER_REDIRECT;
    replace_string(&r->redirect, newURL);
}

void delete_ResourceResponse(void *self) { if (self) free(((ResourceResponse *)self)->buffer); free(self); }
void *ResourceResponse_GetBuffer(void *self, unsigned size)
{
    ResourceResponse *r = self;
    if (!r) return NULL;
    free(r->buffer);
    r->buffer = xmalloc(size);
    r->size = size;
    return r->buffer;
}
void ResourceResponse_SignalSuccess(void *self) { if (self) ((ResourceResponse *)self)->signal = SIGNAL_SUCCESS; }
void ResourceResponse_SignalFailure(void *self) { if (self) ((ResourceResponse *)self)->signal = SIGNAL_FAILURE; }

/* ---- View exports ------------------------------------------------------------------------------- */

#define VIEW_OR(result) View *v = self; if (view_dead(v)) return result
#define VIEW_OR_VOID View *v = self; if (view_dead(v)) return

/* No assert: deleting a destroyed view is normal. The system keeps the memory. */
void delete_View(void *self) { View *v = self; if (v && !v->destroyed) destroy_view(v); }

void View_Destroy(void *self) { VIEW_OR_VOID; destroy_view(v); }
int View_GetWidth(void *self) { VIEW_OR(0); return v->width; }
int View_GetHeight(void *self) { VIEW_OR(0); return v->height; }
void View_SetShow(void *self, int show) { VIEW_OR_VOID; v->shown = show; }
int View_IsShowing(void *self) { VIEW_OR(0); return v->shown; }
int View_IsTransparent(void *self) { VIEW_OR(0); return v->transparent; }
int View_SupportsClickThrough(void *self) { VIEW_OR(0); return v->clickThrough; }
int View_HasLoadedEverything(void *self) { VIEW_OR(0); return v->loadedEverything; }
unsigned View_GetId(void *self) { VIEW_OR(0); return v->id; }
void View_InterceptURLRequests(void *self, int intercept) { VIEW_OR_VOID; v->intercept = intercept; }
void View_SetInputState(void *self, int state) { VIEW_OR_VOID; v->inputState = state; }
int View_GetInputState(void *self) { VIEW_OR(0); return v->inputState; }

void View_Move(void *self, unsigned x, unsigned y) { VIEW_OR_VOID; v->x = (int)x; v->y = (int)y; VLOG("Move %u,%u", x, y); }
void View_Resize(void *self, unsigned w, unsigned h) { VIEW_OR_VOID; v->width = (int)w; v->height = (int)h; }

const wchar_t *View_GetCurentViewPath(void *self) { VIEW_OR(EMPTY_W); return wide_or_empty(v->wCurrent); }
const wchar_t *View_GetLastRequestedPath(void *self) { VIEW_OR(EMPTY_W); return wide_or_empty(v->wRequested); }
const wchar_t *View_GetLastLoadedPath(void *self) { VIEW_OR(EMPTY_W); return wide_or_empty(v->wLoaded); }
const wchar_t *View_GetLastFailedPath(void *self) { VIEW_OR(EMPTY_W); return wide_or_empty(v->wFailed); }

void View_Load(void *self, const char *path) { VIEW_OR_VOID; load(v, path, LOAD_PLAIN, 0); }

void View_Reload(void *self, int ignoreCache)
{
    char *path;
    VIEW_OR_VOID;
    (void)ignoreCache;                                  /* nothing is cached */
    if (!v->currentPath) return;
    path = dupstr(v->currentPath);
    load(v, path, LOAD_RELOAD, 0);
    free(path);
}

void View_GoBack(void *self) { VIEW_OR_VOID; if (v->historyIndex > 0) load_history(v, v->historyIndex - 1); }
void View_GoForward(void *self)
{
    VIEW_OR_VOID;
    if (v->historyIndex + 1 < v->historyCount) load_history(v, v->historyIndex + 1);
}

/* What reaches the page is logged at Info, one line each. */
void View_ExecuteScript(void *self, const char *script) { VIEW_OR_VOID; VLOG("ExecuteScript %s", nz(script)); }
void View_TriggerEvent(void *self, const char *name)
{
    VIEW_OR_VOID;
    VLOG("Event %s (0 arguments)", nz(name));
    set_received(v, NULL, 0);
}
void View_SetScriptError(void *self, int error, const char *message)
{
    VIEW_OR_VOID;
    VLOG("ScriptError %d: %s", error, nz(message));
}
void View_DispatchKeyEventInternal(void *self, int state, int character)
{
    VIEW_OR_VOID;
    VLOG("Key %d %d", state, character);
}

void View_BindCallInternal(void *self, const char *name, ManagedCallback fn, int id)
{
    int i, kept = 0;
    VIEW_OR_VOID;
    for (i = 0; i < v->handlerCount; i++) {
        if (strcmp(v->handlers[i].name, nz(name)) == 0) free(v->handlers[i].name);
        else v->handlers[kept++] = v->handlers[i];
    }
    v->handlerCount = kept;
    add_handler(v, name, fn, id);
}

void View_RegisterForEventInternal(void *self, const char *name, ManagedCallback fn, int id)
{
    VIEW_OR_VOID;
    add_handler(v, name, fn, id);
}

void *View_GetBinder(void *self) { VIEW_OR(NULL); return &v->binder; }

/* ---- DotNetBinder ------------------------------------------------------------------------------- */

#define BINDER_OR_VOID DotNetBinder *b = self; if (!b || view_dead(b->view)) return

void delete_DotNetBinder(void *self) { (void)self; }    /* it lives inside its view */

void DotNetBinder_RawEvent(void *self, const char *name, unsigned arguments, unsigned size,
                           const unsigned char *data)
{
    BINDER_OR_VOID;
    log_line(b->view->system, SEV_INFO, "Event %s (%u arguments)", nz(name), arguments);
    set_received(b->view, data, size);
}

void DotNetBinder_RawResult(void *self, unsigned size, const unsigned char *data)
{
    BINDER_OR_VOID;
    log_line(b->view->system, SEV_INFO, "Result (%u bytes)", size);
    set_received(b->view, data, size);
}

void DotNetBinder_SetBindingsReadyCallback(void *self, BindingsCallback cb, unsigned binderId)
{
    BINDER_OR_VOID;
    b->readyCb = cb;
    b->readyBinderId = binderId;
}

void DotNetBinder_SetBindingsReleasedCallback(void *self, BindingsCallback cb, unsigned binderId)
{
    BINDER_OR_VOID;
    b->releasedCb = cb;
    b->releasedBinderId = binderId;
}

/* ---- the page's and the device's part ------------------------------------------------------------ */

static void put_word(unsigned char *p, uint64_t w)
{
    int i;
    for (i = 0; i < 8; i++) p[i] = (unsigned char)(w >> (8 * i));
}

/* Blob: [int64 total][uint64 count][String value of prefix, if any][data]. */
static unsigned char *make_blob(const char *prefix, uint64_t count, unsigned size,
                                const unsigned char *data)
{
    size_t n = prefix ? strlen(prefix) : 0;
    size_t padded = (n + 7) / 8 * 8;
    size_t head = 16 + (prefix ? 16 + padded : 0);
    unsigned char *blob = xcalloc(head + size);
    put_word(blob, (uint64_t)(head + size));
    put_word(blob + 8, count);
    if (prefix) {
        put_word(blob + 16, VT_STRING);
        put_word(blob + 24, (uint64_t)n);
        memcpy(blob + 32, prefix, n);
    }
    if (size && data) memcpy(blob + head, data, size);
    return blob;
}

/* Calls the handlers kept under name (a copy: a handler may change the list). 0 if none. */
static int call_handlers(View *v, const char *name, void *blob, double requestId)
{
    int i, n = 0;
    Handler *copy = xmalloc((size_t)v->handlerCount * sizeof(Handler));
    for (i = 0; i < v->handlerCount; i++)
        if (strcmp(v->handlers[i].name, name) == 0) copy[n++] = v->handlers[i];
    for (i = 0; i < n && !v->destroyed; i++)
        if (copy[i].fn) copy[i].fn(v->id, copy[i].id, blob, requestId);
    free(copy);
    return n;
}

void StandIn_PageCall(void *view, const char *name, double requestId, unsigned argumentCount,
                      unsigned size, const unsigned char *data)
{
    View *v = view;
    unsigned char *blob, *generic;
    if (view_dead(v)) return;
    name = nz(name);
    blob = make_blob(NULL, argumentCount, size, data);
    if (!call_handlers(v, name, blob, requestId)) {
        /* the generic rule: "*" handlers get the name as a first String argument */
        generic = make_blob(name, (uint64_t)argumentCount + 1, size, data);
        if (!call_handlers(v, "*", generic, requestId))
            LISTENER_CALL(v->listener, callback, name, blob);
        free(generic);
    }
    free(blob);
}

void StandIn_Touch(void *view, int finger, int phase, int x, int y)
{
    View *v = view;
    if (view_dead(v)) return;
    if (v->inputState == VIS_TAKE_ALL)
        VLOG("Touch %d %d %d,%d", finger, phase, x, y);
    else
        LISTENER_CALL(v->listener, touch, finger, phase, x, y);
}

void StandIn_PageMessage(void *view, int level, const char *message, int line)
{
    View *v = view;
    char *source;
    if (view_dead(v)) return;
    source = dupstr(nz(v->currentPath));
    LISTENER_CALL(v->listener, scriptMessage, level, nz(message), source, line);
    free(source);
}

void StandIn_PageDialog(void *view, int type, const char *message, const char *defaultPrompt)
{
    View *v = view;
    char *frame;
    if (view_dead(v)) return;
    frame = dupstr(nz(v->currentPath));
    LISTENER_CALL(v->listener, jsMessage, nz(message), nz(defaultPrompt), frame, type);
    free(frame);
}

unsigned StandIn_PageReceived(void *view, unsigned char *buffer, unsigned capacity)
{
    View *v = view;
    if (view_dead(v)) return 0;
    if (buffer && capacity && v->receivedSize)
        memcpy(buffer, v->received, capacity < v->receivedSize ? capacity : v->receivedSize);
    return v->receivedSize;
}
