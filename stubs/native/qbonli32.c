/* Stand-in for the host's QBONLI32.DLL: preferences kept in memory for the
   process, express mode read from the environment (OLB_EXPRESS_MODE). */
#define _POSIX_C_SOURCE 200809L
#include <stdlib.h>
#include <string.h>

struct pref { char *name, *value; struct pref *next; };
static struct pref *prefs;
static int acquire_completed;

static struct pref *find(const char *name)
{
    for (struct pref *p = prefs; p; p = p->next)
        if (strcmp(p->name, name) == 0) return p;
    return NULL;
}

void ReadPreferencesFromDB(const char *name, char *value, int encrypt)
{
    (void)encrypt;
    if (!value) return;
    struct pref *p = name ? find(name) : NULL;
    const char *v = p ? p->value : "";
    size_t n = strlen(v);
    if (n > 499) n = 499;
    memcpy(value, v, n);
    value[n] = '\0';
}

void WritePreferencesToDB(const char *name, const char *value, int encrypt)
{
    (void)encrypt;
    if (!name) return;
    struct pref *p = find(name);
    if (!p) {
        if (!(p = calloc(1, sizeof *p)) || !(p->name = strdup(name))) { free(p); return; }
        p->next = prefs;
        prefs = p;
    }
    free(p->value);
    p->value = strdup(value ? value : "");
}

int IsBankFeedsExpressMode(void)
{
    const char *e = getenv("OLB_EXPRESS_MODE");
    return e && strcmp(e, "1") == 0;
}

void SetAcquireTransactionCompletedStatus(int status)
{
    acquire_completed = status;
}
