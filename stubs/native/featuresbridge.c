/* Stand-in for the host's FeaturesBridge.DLL: sign-in state, realm and admin
   rights come from the environment (OLB_SIGNIN_TOKEN, OLB_REALM_ID,
   OLB_MASTER_ADMIN); web responses are read from file: URLs. */
#define _POSIX_C_SOURCE 200809L
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int signed_in(void)
{
    const char *t = getenv("OLB_SIGNIN_TOKEN");
    return t && *t;
}

static const char *realm(void)
{
    const char *r = getenv("OLB_REALM_ID");
    return r ? r : "";
}

int PromptUserToLogin(int acctnt, int signUpLink, int reset, int prefillEmail, const char *scr)
{
    (void)acctnt; (void)signUpLink; (void)reset; (void)prefillEmail; (void)scr;
    return signed_in();
}

int GetRealmId(char *buf, int size)
{
    if (!buf || size <= 0) return 0;
    size_t n = strlen(realm());
    if (n > (size_t)size - 1) n = (size_t)size - 1;
    memcpy(buf, realm(), n);
    buf[n] = '\0';
    return (int)n;
}

char *GetOauthBasedWebResponse(const char *url)
{
    if (!signed_in()) return strdup("False");
    if (!url || strncmp(url, "file:", 5) != 0) return NULL;
    const char *path = strncmp(url, "file://", 7) == 0 ? url + 7 : url + 5;
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    char *text = NULL, *t;
    size_t len = 0, got;
    do {
        if (!(t = realloc(text, len + 4097))) { free(text); fclose(f); return NULL; }
        text = t;
        len += got = fread(text + len, 1, 4096, f);
    } while (got > 0);
    int bad = ferror(f);
    fclose(f);
    if (bad) { free(text); return NULL; }
    text[len] = '\0';
    return text;
}

int IsUserMasterAdminOfRealm(char *buf, int size)
{
    if (buf && size > 0 && !*buf) GetRealmId(buf, size);
    const char *a = getenv("OLB_MASTER_ADMIN");
    return a && strcmp(a, "1") == 0
        && buf && *realm() && strcmp(buf, realm()) == 0;
}
