/*
 * Stand-in for the mail library MAPI32.DLL and the three kernel32.dll functions shell.dll loads it
 * with (LoadLibraryW, GetProcAddress, FreeLibrary); shell.dll.config maps shell.dll's kernel32.dll
 * imports here under Mono. MAPISendMail writes the message as one text file into the outbox folder
 * mail/ of the current folder; MAPILogoff succeeds.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

/* the layouts of Mail.cs's MapiRecipDesc and MapiMessage (its uint, the library's ULONG, is 32 bits) */
typedef struct
{
	uint32_t ulReserved;
	uint32_t ulRecipClass;
	char *lpszName;
	char *lpszAddress;
	uint32_t ulEIDSize;
	void *lpEntryID;
} MapiRecipDesc;

typedef struct
{
	uint32_t ulReserved;
	char *lpszSubject;
	char *lpszNoteText;
	char *lpszMessageType;
	char *lpszDateReceived;
	char *lpszConversationID;
	uint32_t flFlags;
	MapiRecipDesc *lpOriginator;
	uint32_t nRecipCount;
	MapiRecipDesc *lpRecips;
	uint32_t nFileCount;
	void *lpFiles;
} MapiMessage;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

static int mapi;

static const char *text(const char *s)
{
	return s ? s : "";
}

uint32_t MAPISendMail(uint32_t lhSession, void *ulUIParam, MapiMessage *lpMessage, uint32_t flFlags, uint32_t ulReserved)
{
	char path[32];
	FILE *f = NULL;
	uint32_t i;
	int n;

	if (mkdir("mail", 0777) != 0 && errno != EEXIST) return MAPI_E_FAILURE;
	/* the next free number: mail/1.txt, mail/2.txt, ... */
	for (n = 1; f == NULL; n++)
	{
		snprintf(path, sizeof path, "mail/%d.txt", n);
		f = fopen(path, "wx");
		if (f == NULL && errno != EEXIST) return MAPI_E_FAILURE;
	}
	for (i = 0; i < lpMessage->nRecipCount; i++)
	{
		const char *address = text(lpMessage->lpRecips[i].lpszAddress);
		if (strncmp(address, "SMTP:", 5) == 0) address += 5;
		fprintf(f, "To: %s\n", address);
	}
	fprintf(f, "Subject: %s\n\n%s\n", text(lpMessage->lpszSubject), text(lpMessage->lpszNoteText));
	return fclose(f) == 0 ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}

uint32_t MAPILogoff(uint32_t lhSession, void *ulUIParam, uint32_t flFlags, uint32_t ulReserved)
{
	return SUCCESS_SUCCESS;
}

/* szDLL is UTF-16; the one library here is MAPI32.DLL, in any case */
void *LoadLibraryW(const uint16_t *szDLL)
{
	const char *name = "MAPI32.DLL";
	int i;

	for (i = 0; name[i] != 0; i++)
	{
		uint16_t c = szDLL[i];
		if (c >= 'a' && c <= 'z') c -= 'a' - 'A';
		if (c != (uint16_t)name[i]) return NULL;
	}
	return szDLL[i] == 0 ? &mapi : NULL;
}

void *GetProcAddress(void *hLibrary, const char *procName)
{
	if (hLibrary != &mapi) return NULL;
	if (strcmp(procName, "MAPISendMail") == 0) return (void *)MAPISendMail;
	if (strcmp(procName, "MAPILogoff") == 0) return (void *)MAPILogoff;
	return NULL;
}

int FreeLibrary(void *hLibrary)
{
	return hLibrary == &mapi;
}
