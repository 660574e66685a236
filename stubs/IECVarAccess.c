/*
 * Stand-in for the native controller library IECVarAccess, which is not on these machines.
 * No controller (PLC) is reached: the controller is the one that the ini text given to Configure
 * describes, one entry a line, other lines ignored:
 *   Application=<name>
 *   Variable=<symbol name>;<type name>;<type id>;<size>;<access>
 *   Enum=<type name>;<base type>;<size>;<label>=<value>,<label>=<value>,...
 * Its files are the files of this machine. Each function returns 0 (OK) or 1 (Unknown).
 * Built 32-bit by setup.sh, as the proxy's PInvoke declares it: cdecl, ANSI strings.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { OK = 0, UNKNOWN = 1 };

typedef struct {
    const char *symbolName;
    const char *typeName;
    uint32_t typeId;
    uint32_t size;
    int32_t access;
} SymbolInfo;

typedef struct {
    const char *label;
    union {
        uint64_t ulValue;
    } __attribute__((aligned(8))) numeric;
} EnumValue;

typedef struct {
    const char *typeName;
    const char *baseType;
    uint32_t size;
    uint32_t valueCount;
    EnumValue *values;
} EnumDescription;

typedef struct {
    char *ini;
    FILE *log;
    int connected;
    /* The connected controller's lists; their strings point into text, a copy of ini. */
    char *text;
    const char **applications;
    uint32_t applicationCount;
    SymbolInfo *variables;
    uint32_t variableCount;
    EnumDescription *enums;
    uint32_t enumCount;
} Instance;

typedef struct {
    Instance *instance;
} Browse;

static int logged(Instance *instance, const char *function, int result)
{
    if (instance && instance->log) {
        fprintf(instance->log, "%s %d\n", function, result);
        fflush(instance->log);
    }
    return result;
}

/* Returns the text up to sep (or the end), cut off there, and moves *p past it. */
static char *field(char **p, char sep)
{
    char *start = *p;
    char *end = strchr(start, sep);
    if (end) {
        *end = '\0';
        *p = end + 1;
    } else {
        *p = start + strlen(start);
    }
    return start;
}

static void *grow(void *array, uint32_t count, size_t size)
{
    return realloc(array, (count + 1) * size);
}

static void readEnum(Instance *instance, char *value)
{
    EnumDescription *description;
    instance->enums = grow(instance->enums, instance->enumCount, sizeof(EnumDescription));
    description = &instance->enums[instance->enumCount++];
    description->typeName = field(&value, ';');
    description->baseType = field(&value, ';');
    description->size = strtoul(field(&value, ';'), NULL, 10);
    description->valueCount = 0;
    description->values = NULL;
    while (*value) {
        char *entry = field(&value, ',');
        EnumValue *enumValue;
        description->values = grow(description->values, description->valueCount, sizeof(EnumValue));
        enumValue = &description->values[description->valueCount++];
        enumValue->label = field(&entry, '=');
        enumValue->numeric.ulValue = strtoull(entry, NULL, 10);
    }
}

static void readController(Instance *instance)
{
    char *rest = instance->text = strdup(instance->ini);
    while (*rest) {
        char *line = field(&rest, '\n');
        char *key = line;
        char *value = strchr(line, '=');
        size_t length = strlen(line);
        if (length && line[length - 1] == '\r')
            line[length - 1] = '\0';
        if (!value)
            continue;
        *value++ = '\0';
        if (strcmp(key, "Application") == 0) {
            instance->applications = grow(instance->applications, instance->applicationCount, sizeof(char *));
            instance->applications[instance->applicationCount++] = value;
        } else if (strcmp(key, "Variable") == 0) {
            SymbolInfo *variable;
            instance->variables = grow(instance->variables, instance->variableCount, sizeof(SymbolInfo));
            variable = &instance->variables[instance->variableCount++];
            variable->symbolName = field(&value, ';');
            variable->typeName = field(&value, ';');
            variable->typeId = strtoul(field(&value, ';'), NULL, 10);
            variable->size = strtoul(field(&value, ';'), NULL, 10);
            variable->access = strtol(field(&value, ';'), NULL, 10);
        } else if (strcmp(key, "Enum") == 0) {
            readEnum(instance, value);
        }
    }
}

static void forgetController(Instance *instance)
{
    uint32_t i;
    for (i = 0; i < instance->enumCount; i++)
        free(instance->enums[i].values);
    free(instance->enums);
    free(instance->variables);
    free(instance->applications);
    free(instance->text);
    instance->enums = NULL;
    instance->variables = NULL;
    instance->applications = NULL;
    instance->text = NULL;
    instance->enumCount = instance->variableCount = instance->applicationCount = 0;
    instance->connected = 0;
}

/* Whether there is an instance and it is connected, so that its controller's lists are there. */
static int connected(Instance *instance)
{
    return instance && instance->connected;
}

/* The instance behind a browse handle. */
static Instance *browsed(Browse *browse)
{
    return browse ? browse->instance : NULL;
}

void *Create(void)
{
    return calloc(1, sizeof(Instance));
}

int Destroy(Instance *instance)
{
    if (!instance)
        return UNKNOWN;
    logged(instance, __func__, OK);
    forgetController(instance);
    if (instance->log)
        fclose(instance->log);
    free(instance->ini);
    free(instance);
    return OK;
}

int Configure(Instance *instance, const char *ini)
{
    if (!instance)
        return UNKNOWN;
    free(instance->ini);
    instance->ini = strdup(ini);
    return logged(instance, __func__, OK);
}

int SetLogFile(Instance *instance, const char *logFile)
{
    FILE *log;
    if (!instance || !(log = fopen(logFile, "a")))
        return logged(instance, __func__, UNKNOWN);
    if (instance->log)
        fclose(instance->log);
    instance->log = log;
    return logged(instance, __func__, OK);
}

int UploadFile(Instance *instance, const char *pathPlc, const char *pathHost)
{
    FILE *from, *to;
    char buffer[4096];
    size_t length;
    if (!connected(instance) || !(from = fopen(pathPlc, "rb")))
        return logged(instance, __func__, UNKNOWN);
    if (!(to = fopen(pathHost, "wb"))) {
        fclose(from);
        return logged(instance, __func__, UNKNOWN);
    }
    while ((length = fread(buffer, 1, sizeof buffer, from)) > 0)
        fwrite(buffer, 1, length, to);
    fclose(from);
    return logged(instance, __func__, fclose(to) == 0 ? OK : UNKNOWN);
}

int Connect(Instance *instance)
{
    if (!instance || !instance->ini)
        return logged(instance, __func__, UNKNOWN);
    forgetController(instance);
    readController(instance);
    instance->connected = 1;
    return logged(instance, __func__, OK);
}

int Disconnect(Instance *instance)
{
    if (!connected(instance))
        return logged(instance, __func__, UNKNOWN);
    forgetController(instance);
    return logged(instance, __func__, OK);
}

void *BrowseStart(Instance *instance)
{
    Browse *browse = NULL;
    if (connected(instance) && (browse = malloc(sizeof(Browse))))
        browse->instance = instance;
    logged(instance, __func__, browse ? OK : UNKNOWN);
    return browse;
}

int BrowseFinish(Browse *browse)
{
    Instance *instance;
    if (!browse)
        return UNKNOWN;
    instance = browse->instance;
    free(browse);
    return logged(instance, __func__, OK);
}

int BrowseGetCount(Browse *browse, uint32_t *count)
{
    Instance *instance = browsed(browse);
    if (!connected(instance))
        return logged(instance, __func__, UNKNOWN);
    *count = instance->variableCount;
    return logged(instance, __func__, OK);
}

int BrowseGetVariables(Browse *browse, uint32_t start, uint32_t count, const char **names)
{
    Instance *instance = browsed(browse);
    uint32_t i;
    if (!connected(instance) || (uint64_t)start + count > instance->variableCount)
        return logged(instance, __func__, UNKNOWN);
    for (i = 0; i < count; i++)
        names[i] = instance->variables[start + i].symbolName;
    return logged(instance, __func__, OK);
}

int BrowseGetVariableInfo(Browse *browse, uint32_t start, uint32_t count, SymbolInfo *infos)
{
    Instance *instance = browsed(browse);
    if (!connected(instance) || (uint64_t)start + count > instance->variableCount)
        return logged(instance, __func__, UNKNOWN);
    if (count)
        memcpy(infos, instance->variables + start, count * sizeof(SymbolInfo));
    return logged(instance, __func__, OK);
}

int BrowseGetApplicationCount(Browse *browse, uint32_t *count)
{
    Instance *instance = browsed(browse);
    if (!connected(instance))
        return logged(instance, __func__, UNKNOWN);
    *count = instance->applicationCount;
    return logged(instance, __func__, OK);
}

int BrowseGetApplicationName(Browse *browse, uint32_t index, const char **name)
{
    Instance *instance = browsed(browse);
    if (!connected(instance) || index >= instance->applicationCount)
        return logged(instance, __func__, UNKNOWN);
    *name = instance->applications[index];
    return logged(instance, __func__, OK);
}

int BrowseGetEnumCount(Browse *browse, uint32_t *count)
{
    Instance *instance = browsed(browse);
    if (!connected(instance))
        return logged(instance, __func__, UNKNOWN);
    *count = instance->enumCount;
    return logged(instance, __func__, OK);
}

int BrowseGetEnumTypeInfos(Browse *browse, uint32_t count, EnumDescription *descriptions)
{
    Instance *instance = browsed(browse);
    if (!connected(instance) || count > instance->enumCount)
        return logged(instance, __func__, UNKNOWN);
    if (count)
        memcpy(descriptions, instance->enums, count * sizeof(EnumDescription));
    return logged(instance, __func__, OK);
}
