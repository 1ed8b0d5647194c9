/*
 * IPhreeqcCOM.c: a plain stand-in for the native engine library IPhreeqcCOM.dll, which no registry
 * serves. It is not the geochemical engine: it reads a small subset of the engine's input (the
 * SOLUTION_MASTER_SPECIES block of a database; SOLUTION, SELECTED_OUTPUT, DUMP and END in input),
 * does no speciation, and keeps the texts, files and selected output that src/Phreeqc.cs reads.
 * stubs/IPhreeqcCOM.targets builds it with gcc into IPhreeqcCOM.dll beside the tests and the
 * example; a real IPhreeqcCOM.dll replaces it. Its contract is shared/engine-stand-in.md.
 */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { IPQ_OK = 0, IPQ_INVALIDARG = -3, IPQ_INVALIDROW = -4, IPQ_INVALIDCOL = -5, IPQ_BADINSTANCE = -6 };
enum { TT_EMPTY, TT_ERROR, TT_LONG, TT_DOUBLE, TT_STRING };
/* The texts of an instance; SEL, the selected-output text, is made from the current table when read. */
enum { OUT, ERR, WARN, LOG, DMP, SEL, NTEXTS };
enum { NONE, SOLN, SELO };

typedef struct { char *s; size_t len, cap; } text;

/* A solution; tot holds its totals in mol/kgw by database element, has marks the ones it names. */
typedef struct { int n, sim; double ph, temp, units, *tot; char *has; } solution;

typedef struct { int sim, soln; double *vals; } row;

/* A selected-output definition and its rows; ph and temp are 0 or 1. */
typedef struct { int n, ph, temp, ntot; char **tot; row *rows; int nrows; } selout;

typedef struct {
    char **elements, **comps;
    int nelements, nsols, nsels, current, stamp, nerrors;
    solution *sols;
    selout *sels;
    text texts[NTEXTS], accum, line;
    int string_on[NTEXTS], file_on[NTEXTS];
    char *file_name[NTEXTS];
} inst;

static inst **insts;
static int ninsts;

static inst *get(int id)
{
    return id >= 0 && id < ninsts ? insts[id] : NULL;
}

static void *grow(void *p, size_t n)
{
    p = realloc(p, n ? n : 1);
    if (!p) abort();
    return p;
}

static void vaddf(text *t, const char *fmt, va_list ap)
{
    va_list again;
    int n;
    va_copy(again, ap);
    n = vsnprintf(NULL, 0, fmt, ap);
    if (t->len + n + 1 > t->cap) t->s = grow(t->s, t->cap = 2 * (t->len + n + 1));
    vsnprintf(t->s + t->len, n + 1, fmt, again);
    va_end(again);
    t->len += n;
}

static void addf(text *t, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    vaddf(t, fmt, ap);
    va_end(ap);
}

/* Adds a line to text t of p; a line of the error text counts as an error. */
static void note(inst *p, int t, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    vaddf(&p->texts[t], fmt, ap);
    va_end(ap);
    addf(&p->texts[t], "\n");
    if (t == ERR) p->nerrors++;
}

static void clear(text *t)
{
    t->len = 0;
    if (t->s) t->s[0] = 0;
}

static const char *str(const text *t)
{
    return t->s ? t->s : "";
}

static char *dup(const char *s)
{
    return strcpy(grow(NULL, strlen(s) + 1), s);
}

static char *slurp(const char *name)
{
    FILE *f = fopen(name, "rb");
    text t = { 0 };
    char buf[4096];
    size_t n;
    if (!f) return NULL;
    while ((n = fread(buf, 1, sizeof buf, f)) > 0) addf(&t, "%.*s", (int)n, buf);
    fclose(f);
    return t.s ? t.s : dup("");
}

static void print(const text *t)
{
    fputs(str(t), stdout);
    fflush(stdout);
}

/* Cuts the next line off *at, without its line end; NULL after the last. */
static char *next_line(char **at)
{
    char *line = *at, *end;
    if (!line) return NULL;
    end = strchr(line, '\n');
    if (end) *end++ = 0;
    *at = end;
    line[strcspn(line, "\r")] = 0;
    return line;
}

static char *word(void)
{
    return strtok(NULL, " \t");
}

static int is_keyword(const char *w)
{
    return strspn(w, "ABCDEFGHIJKLMNOPQRSTUVWXYZ_") == strlen(w) && strlen(w) >= 3;
}

static int element(inst *p, const char *name)
{
    int e;
    for (e = 0; e < p->nelements; e++)
        if (!strcmp(p->elements[e], name)) return e;
    return -1;
}

/* The entry numbered n of an array in ascending order of its first member, an int, with room for
   one more entry: a zeroed one is put in its place when there is none. */
static void *slot(void *arr, int *count, size_t size, int n)
{
    char *a = arr;
    int i = 0;
    while (i < *count && *(int *)(a + i * size) < n) i++;
    if (i < *count && *(int *)(a + i * size) == n) return a + i * size;
    memmove(a + (i + 1) * size, a + i * size, (*count - i) * size);
    memset(a + i * size, 0, size);
    *(int *)(a + i * size) = n;
    (*count)++;
    return a + i * size;
}

static selout *find_sel(inst *p, int n)
{
    int i;
    for (i = 0; i < p->nsels; i++)
        if (p->sels[i].n == n) return &p->sels[i];
    return NULL;
}

static void clear_rows(selout *s)
{
    int i;
    for (i = 0; i < s->nrows; i++) free(s->rows[i].vals);
    s->nrows = 0;
}

static void free_selout(selout *s)
{
    int i;
    clear_rows(s);
    for (i = 0; i < s->ntot; i++) free(s->tot[i]);
    free(s->tot);
    free(s->rows);
}

/* Clears the database, the solutions, the selected outputs, the texts and the errors. */
static void reset(inst *p)
{
    int i;
    for (i = 0; i < p->nelements; i++) free(p->elements[i]);
    for (i = 0; i < p->nsols; i++) {
        free(p->sols[i].tot);
        free(p->sols[i].has);
    }
    for (i = 0; i < p->nsels; i++) free_selout(&p->sels[i]);
    for (i = 0; i < NTEXTS; i++) clear(&p->texts[i]);
    p->nelements = p->nsols = p->nsels = p->nerrors = 0;
}

static int rows_of(const selout *s)
{
    return s ? s->nrows + 1 : 0;
}

static int cols_of(const selout *s)
{
    return s ? 3 + s->ph + s->temp + s->ntot : 0;
}

/* Writes cell (r, c) of s as text to buf, a number also to *d; returns its type. */
static int cell(const selout *s, int r, int c, double *d, char *buf, size_t size)
{
    static const char *fixed[] = { "sim", "state", "soln" };
    int v = c - 3 - s->ph - s->temp;
    if (r == 0) {
        if (c < 3) snprintf(buf, size, "%s", fixed[c]);
        else if (v < 0) snprintf(buf, size, "%s", s->ph && c == 3 ? "pH" : "temp(C)");
        else snprintf(buf, size, "%s(mol/kgw)", s->tot[v]);
        return TT_STRING;
    }
    if (c == 1) {
        snprintf(buf, size, "i_soln");
        return TT_STRING;
    }
    *d = c == 0 ? s->rows[r - 1].sim : c == 2 ? s->rows[r - 1].soln : s->rows[r - 1].vals[c - 3];
    snprintf(buf, size, "%.15g", *d);
    return c < 3 ? TT_LONG : TT_DOUBLE;
}

static void make_sel_text(inst *p)
{
    selout *s = find_sel(p, p->current);
    text *t = &p->texts[SEL];
    char buf[256];
    double d;
    int r, c;
    clear(t);
    for (r = 0; r < rows_of(s); r++)
        for (c = 0; c < cols_of(s); c++) {
            cell(s, r, c, &d, buf, sizeof buf);
            addf(t, "%s%s", buf, c + 1 < cols_of(s) ? "\t" : "\n");
        }
}

static void write_solution(inst *p, text *t, const solution *s, const char *head, const char *unit)
{
    int e;
    addf(t, head, s->n);
    addf(t, "\tpH\t%.15g\n\ttemp\t%.15g\n", s->ph, s->temp);
    for (e = 0; e < p->nelements; e++)
        if (s->has[e]) addf(t, "\t%s\t%.15g%s\n", p->elements[e], s->tot[e], unit);
}

static void add_row(inst *p, selout *s, int sim, const solution *sol)
{
    row *r;
    int i, e, k = 0;
    s->rows = grow(s->rows, (s->nrows + 1) * sizeof *s->rows);
    r = &s->rows[s->nrows++];
    r->sim = sim;
    r->soln = sol->n;
    r->vals = grow(NULL, (2 + s->ntot) * sizeof *r->vals);
    if (s->ph) r->vals[k++] = sol->ph;
    if (s->temp) r->vals[k++] = sol->temp;
    for (i = 0; i < s->ntot; i++) r->vals[k++] = (e = element(p, s->tot[i])) >= 0 ? sol->tot[e] : 0;
}

static void end_simulation(inst *p, int sim, int dump)
{
    int i, j, count = 0;
    for (i = 0; i < p->nsols; i++) {
        if (p->sols[i].sim != p->stamp) continue;
        count++;
        write_solution(p, &p->texts[OUT], &p->sols[i], "Solution %d\n", " mol/kgw");
        for (j = 0; j < p->nsels; j++) add_row(p, &p->sels[j], sim, &p->sols[i]);
    }
    addf(&p->texts[LOG], "Simulation %d: %d solutions defined.\n", sim, count);
    if (!dump) return;
    for (i = 0; i < p->nsols; i++)
        write_solution(p, &p->texts[DMP], &p->sols[i], "SOLUTION %d\n\tunits\tmol/kgw\n", "");
    addf(&p->texts[DMP], "END\n");
}

static void close_block(inst *p, int block, solution *sol, selout *sel)
{
    solution *s;
    selout *o;
    int e;
    if (block == SOLN) {
        for (e = 0; e < p->nelements; e++) sol->tot[e] *= sol->units;
        p->sols = grow(p->sols, (p->nsols + 1) * sizeof *p->sols);
        s = slot(p->sols, &p->nsols, sizeof *s, sol->n);
        free(s->tot);
        free(s->has);
        *s = *sol;
    } else if (block == SELO) {
        p->sels = grow(p->sels, (p->nsels + 1) * sizeof *p->sels);
        o = slot(p->sels, &p->nsels, sizeof *o, sel->n);
        free_selout(o);
        *o = *sel;
    }
}

static void solution_line(inst *p, solution *s, const char *w)
{
    static const char *units[] = { "mol/kgw", "mmol/kgw", "umol/kgw" };
    static const double factors[] = { 1, 1e-3, 1e-6 };
    const char *v = word();
    int e;
    if (!v) v = "";
    if (!strcmp(w, "pH")) s->ph = atof(v);
    else if (!strcmp(w, "temp")) s->temp = atof(v);
    else if (!strcmp(w, "units")) {
        for (e = 0; e < 3 && strcmp(v, units[e]); e++);
        if (e < 3) s->units = factors[e];
        else note(p, ERR, "ERROR: Unknown units in SOLUTION %d: %s", s->n, v);
    } else if ((e = element(p, w)) < 0) note(p, ERR, "ERROR: Unknown element in SOLUTION %d: %s", s->n, w);
    else {
        s->tot[e] = atof(v);
        s->has[e] = 1;
    }
}

static void selout_line(inst *p, selout *s, const char *w)
{
    char *v;
    if (!strcmp(w, "-totals"))
        while ((v = word())) {
            s->tot = grow(s->tot, (s->ntot + 1) * sizeof *s->tot);
            s->tot[s->ntot++] = dup(v);
        }
    else if (!strcmp(w, "-pH") || !strcmp(w, "-temperature")) {
        v = word();
        *(w[1] == 'p' ? &s->ph : &s->temp) = !v || tolower((unsigned char)*v) != 'f';
    } else note(p, WARN, "WARNING: Unknown option in SELECTED_OUTPUT %d: %s", s->n, w);
}

static int number(const char *w)
{
    return w && isdigit((unsigned char)*w) ? atoi(w) : 1;
}

/* Runs the input text, which it cuts into lines and words. */
static void parse(inst *p, char *input)
{
    solution sol = { 0 };
    selout sel = { 0 };
    char *at = input, *line, *w;
    int block = NONE, sim = 0, open = 0, dump = 0;
    while ((line = next_line(&at))) {
        w = line + strspn(line, " \t");
        if (!*w || *w == '#') continue;
        if (!open) {
            open = 1;
            p->stamp++;
            addf(&p->texts[OUT], "Reading input data for simulation %d.\n", ++sim);
        }
        addf(&p->texts[OUT], "\t%s\n", line);
        line[strcspn(line, "#")] = 0;
        w = strtok(line, " \t");
        if (!is_keyword(w)) {
            if (block == SOLN) solution_line(p, &sol, w);
            else if (block == SELO) selout_line(p, &sel, w);
            continue;
        }
        close_block(p, block, &sol, &sel);
        block = NONE;
        if (!strcmp(w, "END")) {
            end_simulation(p, sim, dump);
            open = dump = 0;
        } else if (!strcmp(w, "SOLUTION")) {
            block = SOLN;
            sol.n = number(word());
            sol.sim = p->stamp;
            sol.ph = 7;
            sol.temp = 25;
            sol.units = 1e-3;
            sol.tot = calloc(p->nelements, sizeof *sol.tot);
            sol.has = calloc(p->nelements, 1);
        } else if (!strcmp(w, "SELECTED_OUTPUT")) {
            block = SELO;
            memset(&sel, 0, sizeof sel);
            sel.n = number(word());
        } else if (!strcmp(w, "DUMP")) dump = 1;
        else note(p, WARN, "WARNING: Skipping keyword %s.", w);
    }
    close_block(p, block, &sol, &sel);
    if (open) end_simulation(p, sim, dump);
}

/* Loads the database text db; NULL when the file could not be opened. */
static int load(inst *p, const char *db, const char *file)
{
    char *copy, *at, *line, *w;
    int in_block = 0;
    reset(p);
    if (!db) {
        note(p, ERR, "ERROR: Unable to open file: %s", file);
        return p->nerrors;
    }
    at = copy = dup(db);
    while ((line = next_line(&at))) {
        line[strcspn(line, "#")] = 0;
        if (!(w = strtok(line, " \t"))) continue;
        if (is_keyword(w)) in_block = !strcmp(w, "SOLUTION_MASTER_SPECIES");
        else if (in_block && element(p, w) < 0) {
            p->elements = grow(p->elements, (p->nelements + 1) * sizeof *p->elements);
            p->elements[p->nelements++] = dup(w);
        }
    }
    free(copy);
    if (!p->nelements) note(p, ERR, "ERROR: No element was found in the database.");
    return p->nerrors;
}

/* Runs the input text; NULL when the file could not be opened. Writes the files that are on. */
static int run(inst *p, const char *input, const char *file)
{
    char *copy;
    FILE *f;
    int i;
    for (i = 0; i < NTEXTS; i++) clear(&p->texts[i]);
    for (i = 0; i < p->nsels; i++) clear_rows(&p->sels[i]);
    p->nerrors = 0;
    if (!input) note(p, ERR, "ERROR: Unable to open file: %s", file);
    else if (!p->nelements) note(p, ERR, "ERROR: No database is loaded.");
    else {
        copy = dup(input);
        parse(p, copy);
        free(copy);
    }
    make_sel_text(p);
    for (i = 0; i < NTEXTS; i++)
        if (p->file_on[i] && (f = fopen(p->file_name[i], "w"))) {
            fputs(str(&p->texts[i]), f);
            fclose(f);
        }
    return p->nerrors;
}

static int from_text(int id, const char *s, int (*use)(inst *, const char *, const char *))
{
    inst *p = get(id);
    return p ? use(p, s, NULL) : IPQ_BADINSTANCE;
}

static int from_file(int id, const char *file, int (*use)(inst *, const char *, const char *))
{
    inst *p = get(id);
    char *s;
    int n;
    if (!p) return IPQ_BADINSTANCE;
    s = slurp(file);
    n = use(p, s, file);
    free(s);
    return n;
}

/* Text t of instance id, empty while its string flag is off; NULL for an id that is not live. */
static text *readable(int id, int t)
{
    static text empty;
    inst *p = get(id);
    if (!p) return NULL;
    if (t == SEL) make_sel_text(p);
    return p->string_on[t] ? &p->texts[t] : &empty;
}

static const char *text_string(int id, int t)
{
    text *x = readable(id, t);
    return x ? str(x) : NULL;
}

static int line_count(int id, int t)
{
    text *x = readable(id, t);
    size_t i;
    int n = 0;
    if (!x) return -1;
    for (i = 0; i < x->len; i++) n += x->s[i] == '\n';
    return n + (x->len && x->s[x->len - 1] != '\n');
}

static const char *text_line(int id, int t, int n)
{
    text *x = readable(id, t);
    const char *s, *end;
    inst *p = get(id);
    if (!x || n < 0) return NULL;
    for (s = str(x); n > 0 && *s; n--) s = (end = strchr(s, '\n')) ? end + 1 : s + strlen(s);
    if (!*s) return NULL;
    clear(&p->line);
    addf(&p->line, "%.*s", (int)strcspn(s, "\n"), s);
    return p->line.s;
}

#define FLAG_CALLS(Name, Kind, t, flags) \
    int Set##Name##Kind##On(int id, int on) \
    { \
        inst *p = get(id); \
        if (!p) return IPQ_BADINSTANCE; \
        p->flags[t] = on; \
        return IPQ_OK; \
    } \
    int Get##Name##Kind##On(int id) \
    { \
        inst *p = get(id); \
        return p ? p->flags[t] : 0; \
    }

#define TEXT_CALLS(Name, t) \
    const char *Get##Name##String(int id) { return text_string(id, t); } \
    int Get##Name##StringLineCount(int id) { return line_count(id, t); } \
    const char *Get##Name##StringLine(int id, int n) { return text_line(id, t, n); }

#define FILE_CALLS(Name, t) \
    FLAG_CALLS(Name, File, t, file_on) \
    int Set##Name##FileName(int id, const char *name) \
    { \
        inst *p = get(id); \
        if (!p) return IPQ_BADINSTANCE; \
        if (!name) return IPQ_INVALIDARG; \
        free(p->file_name[t]); \
        p->file_name[t] = dup(name); \
        return IPQ_OK; \
    } \
    const char *Get##Name##FileName(int id) \
    { \
        inst *p = get(id); \
        return p ? p->file_name[t] : NULL; \
    }

#define ALL_CALLS(Name, t) TEXT_CALLS(Name, t) FLAG_CALLS(Name, String, t, string_on) FILE_CALLS(Name, t)

ALL_CALLS(Output, OUT)
ALL_CALLS(Error, ERR)
ALL_CALLS(Log, LOG)
ALL_CALLS(Dump, DMP)
ALL_CALLS(SelectedOutput, SEL)
TEXT_CALLS(Warning, WARN)

int CreateIPhreeqc(void)
{
    static const char *names[NTEXTS] = { "phreeqc.%d.out", "phreeqc.%d.err", "", "phreeqc.%d.log",
                                         "dump.%d.out", "selected.%d.out" };
    inst *p = grow(NULL, sizeof *p);
    int i;
    memset(p, 0, sizeof *p);
    p->current = 1;
    p->string_on[ERR] = p->string_on[WARN] = 1;
    for (i = 0; i < NTEXTS; i++) {
        text t = { 0 };
        addf(&t, names[i], ninsts);
        p->file_name[i] = t.s;
    }
    insts = grow(insts, (ninsts + 1) * sizeof *insts);
    insts[ninsts] = p;
    return ninsts++;
}

int DestroyIPhreeqc(int id)
{
    inst *p = get(id);
    int i;
    if (!p) return IPQ_BADINSTANCE;
    reset(p);
    for (i = 0; i < NTEXTS; i++) {
        free(p->texts[i].s);
        free(p->file_name[i]);
    }
    free(p->elements);
    free(p->comps);
    free(p->sols);
    free(p->sels);
    free(p->accum.s);
    free(p->line.s);
    free(p);
    insts[id] = NULL;
    return IPQ_OK;
}

int LoadDatabase(int id, const char *file)
{
    return from_file(id, file, load);
}

int LoadDatabaseString(int id, const char *db)
{
    return from_text(id, db, load);
}

int RunFile(int id, const char *file)
{
    return from_file(id, file, run);
}

int RunString(int id, const char *input)
{
    return from_text(id, input, run);
}

int AccumulateLine(int id, const char *line)
{
    inst *p = get(id);
    if (!p) return IPQ_BADINSTANCE;
    addf(&p->accum, "%s\n", line);
    return IPQ_OK;
}

int ClearAccumulatedLines(int id)
{
    inst *p = get(id);
    if (!p) return IPQ_BADINSTANCE;
    clear(&p->accum);
    return IPQ_OK;
}

void OutputAccumulatedLines(int id)
{
    if (get(id)) print(&get(id)->accum);
}

int RunAccumulated(int id)
{
    inst *p = get(id);
    char *s;
    int n;
    if (!p) return IPQ_BADINSTANCE;
    s = dup(str(&p->accum));
    clear(&p->accum);
    n = run(p, s, NULL);
    free(s);
    return n;
}

static int add_line(int id, int t, const char *msg)
{
    inst *p = get(id);
    size_t n = strlen(msg);
    if (!p) return IPQ_BADINSTANCE;
    addf(&p->texts[t], n && msg[n - 1] == '\n' ? "%s" : "%s\n", msg);
    return IPQ_OK;
}

int AddError(int id, const char *msg)
{
    return add_line(id, ERR, msg);
}

int AddWarning(int id, const char *msg)
{
    return add_line(id, WARN, msg);
}

void OutputErrorString(int id)
{
    if (get(id)) print(&get(id)->texts[ERR]);
}

void OutputWarningString(int id)
{
    if (get(id)) print(&get(id)->texts[WARN]);
}

int GetSelectedOutputCount(int id)
{
    inst *p = get(id);
    return p ? p->nsels : -1;
}

int GetNthSelectedOutputUserNumber(int id, int n)
{
    inst *p = get(id);
    if (!p) return IPQ_BADINSTANCE;
    return n >= 0 && n < p->nsels ? p->sels[n].n : IPQ_INVALIDARG;
}

int SetCurrentSelectedOutputUserNumber(int id, int n)
{
    inst *p = get(id);
    if (!p) return IPQ_BADINSTANCE;
    if (!find_sel(p, n)) return IPQ_INVALIDARG;
    p->current = n;
    return IPQ_OK;
}

int GetCurrentSelectedOutputUserNumber(int id)
{
    inst *p = get(id);
    return p ? p->current : IPQ_BADINSTANCE;
}

int GetSelectedOutputRowCount(int id)
{
    inst *p = get(id);
    return p ? rows_of(find_sel(p, p->current)) : -1;
}

int GetSelectedOutputColumnCount(int id)
{
    inst *p = get(id);
    return p ? cols_of(find_sel(p, p->current)) : -1;
}

int GetSelectedOutputValue2(int id, int r, int c, int *vtype, double *dvalue, char *svalue, int svalue_length)
{
    inst *p = get(id);
    selout *s;
    char buf[256];
    if (!p) return IPQ_BADINSTANCE;
    s = find_sel(p, p->current);
    if (r < 0 || r >= rows_of(s)) return IPQ_INVALIDROW;
    if (c < 0 || c >= cols_of(s)) return IPQ_INVALIDCOL;
    *vtype = cell(s, r, c, dvalue, buf, sizeof buf);
    if (svalue && svalue_length > 0) snprintf(svalue, svalue_length, "%s", buf);
    return IPQ_OK;
}

static int by_name(const void *a, const void *b)
{
    return strcmp(*(char *const *)a, *(char *const *)b);
}

/* Lists in p->comps the elements of the solutions that p holds, in alphabetical order. */
static int components(inst *p)
{
    int e, i, n = 0;
    p->comps = grow(p->comps, p->nelements * sizeof *p->comps);
    for (e = 0; e < p->nelements; e++)
        for (i = 0; i < p->nsols; i++)
            if (p->sols[i].has[e]) {
                p->comps[n++] = p->elements[e];
                break;
            }
    qsort(p->comps, n, sizeof *p->comps, by_name);
    return n;
}

int GetComponentCount(int id)
{
    inst *p = get(id);
    return p ? components(p) : -1;
}

const char *GetComponent(int id, int n)
{
    inst *p = get(id);
    return p && n >= 0 && n < components(p) ? p->comps[n] : NULL;
}

const char *GetVersionString(int id)
{
    return get(id) ? "engine stand-in 1.0 (stubs/IPhreeqcCOM.c): reads a small subset of the input, "
                     "does no speciation" : NULL;
}
