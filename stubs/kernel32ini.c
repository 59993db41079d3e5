/*
 * Stand-in for KERNEL32.DLL's INI file calls (see README), which exist on Windows only.
 * src/Dranolix/General/Utils/IniFileService.cs calls GetPrivateProfileStringW and
 * WritePrivateProfileStringW; under Mono the dllmap in the program's .config loads this
 * library instead. It works on real INI files: strings come as UTF-16, section and key
 * names match without regard to case, and '\' in a path is taken as a separator.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_SIZE 1024

/* UTF-16 (BMP) to UTF-8; NULL stays NULL. The caller frees the result. */
static char *to_utf8(const uint16_t *text)
{
    size_t length = 0, i = 0;
    char *result, *out;

    if (!text)
        return NULL;
    while (text[length])
        length++;
    out = result = malloc(length * 3 + 1);
    for (; i < length; i++)
    {
        uint16_t c = text[i];
        if (c < 0x80)
            *out++ = (char)c;
        else if (c < 0x800)
        {
            *out++ = (char)(0xC0 | (c >> 6));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            *out++ = (char)(0xE0 | (c >> 12));
            *out++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *out = '\0';
    return result;
}

static char *to_path(const uint16_t *fileName)
{
    char *path = to_utf8(fileName), *p;
    for (p = path; p && *p; p++)
        if (*p == '\\')
            *p = '/';
    return path;
}

static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text))
        text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return text;
}

/* Returns the section name of a "[name]" line, or NULL for any other line. */
static char *section_of(char *line)
{
    char *text = trim(line), *end;
    if (*text != '[' || !(end = strchr(text, ']')))
        return NULL;
    *end = '\0';
    return trim(text + 1);
}

/* Returns the value of a "key=value" line when its key is the given one. */
static char *value_of(char *line, const char *key)
{
    char *equals = strchr(line, '=');
    if (!equals)
        return NULL;
    *equals = '\0';
    return strcasecmp(trim(line), key) == 0 ? trim(equals + 1) : NULL;
}

int GetPrivateProfileStringW(const uint16_t *appName, const uint16_t *keyName, const uint16_t *defaultValue,
                             uint16_t *returned, int size, const uint16_t *fileName)
{
    char *section = to_utf8(appName), *key = to_utf8(keyName), *path = to_path(fileName);
    char *found = NULL, line[LINE_SIZE], *name, *value;
    int inSection = 0, length = 0;
    FILE *file = fopen(path, "r");

    while (file && !found && fgets(line, sizeof line, file))
    {
        char copy[LINE_SIZE];
        strcpy(copy, line);
        if ((name = section_of(copy)))
            inSection = strcasecmp(name, section) == 0;
        else if (inSection && (value = value_of(line, key)))
            found = strdup(value);
    }
    if (file)
        fclose(file);
    if (found)
    {
        /* Values here are plain ASCII text: each byte becomes one UTF-16 unit. */
        for (; found[length] && length < size - 1; length++)
            returned[length] = (unsigned char)found[length];
    }
    else
    {
        for (; defaultValue && defaultValue[length] && length < size - 1; length++)
            returned[length] = defaultValue[length];
    }
    if (size > 0)
        returned[length] = 0;
    free(found);
    free(section);
    free(key);
    free(path);
    return length;
}

int WritePrivateProfileStringW(const uint16_t *appName, const uint16_t *keyName, const uint16_t *text,
                               const uint16_t *fileName)
{
    char *section = to_utf8(appName), *key = to_utf8(keyName), *value = to_utf8(text), *path = to_path(fileName);
    char *content = NULL, line[LINE_SIZE], copy[LINE_SIZE], *name;
    size_t used = 0, capacity = 0, sectionEnd = 0;
    int inSection = 0, sectionFound = 0, written = 0, result = 0;
    FILE *file = fopen(path, "r");

    /* The new content is gathered in memory: every line is kept, the key's line is replaced. */
    while (file && fgets(line, sizeof line, file))
    {
        const char *out = line;
        char replaced[LINE_SIZE];
        strcpy(copy, line);
        if ((name = section_of(copy)))
            inSection = strcasecmp(name, section) == 0;
        else if (inSection && !written)
        {
            strcpy(copy, line);
            if (value_of(copy, key))
            {
                snprintf(replaced, sizeof replaced, "%s=%s\n", key, value ? value : "");
                out = replaced;
                written = 1;
            }
        }
        if (used + strlen(out) + 1 > capacity)
            content = realloc(content, capacity = (capacity + strlen(out) + 1) * 2);
        strcpy(content + used, out);
        used += strlen(out);
        if (inSection)
        {
            sectionFound = 1;
            strcpy(copy, out);
            if (*trim(copy))
                sectionEnd = used;
        }
    }
    if (file)
        fclose(file);
    if (used && content[used - 1] != '\n')
    {
        content = realloc(content, used + 2);
        strcpy(content + used++, "\n");
    }

    file = fopen(path, "w");
    if (file)
    {
        if (written)
            fputs(content ? content : "", file);
        else if (sectionFound)
        {
            /* The key goes after the section's last non-empty line. */
            fwrite(content, 1, sectionEnd, file);
            fprintf(file, "%s=%s\n", key, value ? value : "");
            fputs(content + sectionEnd, file);
        }
        else
        {
            fputs(content ? content : "", file);
            fprintf(file, "[%s]\n%s=%s\n", section, key, value ? value : "");
        }
        result = fclose(file) == 0;
    }
    free(content);
    free(section);
    free(key);
    free(value);
    free(path);
    return result;
}
