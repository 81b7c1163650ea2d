/*
 * Stand-in for the light controller's native driver (LHController_IDC.dll) and for the controller
 * it talks to, so that the C# wrapper runs where neither can be had. It sends nothing over a
 * network or serial line: each open controller is kept in memory. Built by stubs/LHController_IDC.targets.
 */
#include <stddef.h>
#include <stdint.h>
#include <string.h>

#define LH_SUCCEED 0
#define LH_ERR_CREATEETHECON_FAILED 1001
#define LH_ERR_INVALIDHANDLE 1003
#define LH_ERR_MAXIMUM 1004
#define LH_ERR_INITSERIAL_FAILED 1005
#define LH_ERR_CHINDEX_OUTRANGE 1007
#define LH_ERR_CHINDEX_LACK 1009
#define LH_ERR_PARAMETERERROR 1010
#define LH_ERR_CURRENTCROSSED 1013
#define LH_ERR_VOLTAGECRISSED 1018
#define LH_ERR_BRIGHTESSVALUE_FAILED 1022
#define LH_ERR_TRIGGRRWIDTH 1034
#define LH_ERR_DEFAULT 1036
#define LH_ERR_BAUDRATE 1037
#define LH_ERR_PARAMETER 1038

#define CHANNELS 4      //channels, and as many IO lines
#define SLOTS 8         //controllers open at once
#define TEXT_SIZE 16    //text written back: 15 characters at most plus NUL

enum { KIND_FREE, KIND_ETHE, KIND_SERIAL };

typedef struct
{
    int mode, current, voltage, pwmgrade, triggerWidth, channelDefault, inputMode, outputMode;
} ChannelSettings;

typedef struct
{
    ChannelSettings channel[CHANNELS];
    int baudrate, serverPort, clientPort;
    char serverIP[TEXT_SIZE], subnetMask[TEXT_SIZE], gateway[TEXT_SIZE], clientIP[TEXT_SIZE];
} Settings;

typedef struct
{
    int kind;
    Settings working, saved, factory;   //working settings, those kept by Save, factory settings
    int on[CHANNELS], alarm[CHANNELS];
    char output[CHANNELS + 1];          //output lines; the input lines are wired to them
} Controller;

static Controller controllers[SLOTS];   //a handle is its slot number plus 1, so 0 is never valid

static Controller* find(int64_t handle)
{
    if (handle < 1 || handle > SLOTS || controllers[handle - 1].kind == KIND_FREE)
    {
        return NULL;
    }
    return &controllers[handle - 1];
}

static int find_channel(int64_t handle, int channelIndex, Controller** controller)
{
    *controller = find(handle);
    if (*controller == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    return (channelIndex < 1 || channelIndex > CHANNELS) ? LH_ERR_CHINDEX_OUTRANGE : LH_SUCCEED;
}

//dotted IPv4: four parts of 1 to 3 digits, each 0 to 255
static int is_ipv4(const char* text)
{
    int parts = 0;
    if (text == NULL)
    {
        return 0;
    }
    for (;;)
    {
        int digits = 0, value = 0;
        while (digits < 4 && *text >= '0' && *text <= '9')
        {
            value = value * 10 + (*text++ - '0');
            digits++;
        }
        if (digits == 0 || digits > 3 || value > 255)
        {
            return 0;
        }
        if (++parts == 4)
        {
            return *text == '\0';
        }
        if (*text++ != '.')
        {
            return 0;
        }
    }
}

static int is_port(int port)
{
    return port >= 1 && port <= 65535;
}

static int is_baudrate(int baudrate)
{
    return baudrate == 9600 || baudrate == 19200 || baudrate == 38400 || baudrate == 57600 || baudrate == 115200;
}

//channel or line text such as "1010": one character a channel, channel 1 first
static int check_flags(const char* text)
{
    int i;
    if (text == NULL || text[0] == '\0')
    {
        return LH_ERR_CHINDEX_LACK;
    }
    if (strlen(text) != CHANNELS)
    {
        return LH_ERR_PARAMETERERROR;
    }
    for (i = 0; i < CHANNELS; i++)
    {
        if (text[i] != '0' && text[i] != '1')
        {
            return LH_ERR_PARAMETERERROR;
        }
    }
    return LH_SUCCEED;
}

static int open_controller(int kind, int baudrate, int64_t* controllerHandle)
{
    int i, slot = 0;
    Settings* factory;
    while (slot < SLOTS && controllers[slot].kind != KIND_FREE)
    {
        slot++;
    }
    if (slot == SLOTS)
    {
        return LH_ERR_MAXIMUM;
    }
    memset(&controllers[slot], 0, sizeof(Controller));
    controllers[slot].kind = kind;
    strcpy(controllers[slot].output, "0000");
    factory = &controllers[slot].factory;
    for (i = 0; i < CHANNELS; i++)
    {
        factory->channel[i].mode = 1;
        factory->channel[i].triggerWidth = 100;
    }
    factory->baudrate = baudrate;
    factory->serverPort = 8000;
    factory->clientPort = 8001;
    strcpy(factory->serverIP, "192.168.0.10");
    strcpy(factory->subnetMask, "255.255.255.0");
    strcpy(factory->gateway, "192.168.0.1");
    strcpy(factory->clientIP, "192.168.0.20");
    controllers[slot].working = controllers[slot].saved = *factory;
    *controllerHandle = slot + 1;
    return LH_SUCCEED;
}

static int close_controller(int kind, int64_t controllerHandle)
{
    Controller* c = find(controllerHandle);
    if (c == NULL || c->kind != kind)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    c->kind = KIND_FREE;
    return LH_SUCCEED;
}

//sets a channel value by field offset; a current or voltage over range raises the channel's alarm
static int set_channel_value(int64_t handle, int channelIndex, size_t field, int value, int low, int high, int error, int turnOn)
{
    Controller* c;
    int result = find_channel(handle, channelIndex, &c);
    if (result != LH_SUCCEED)
    {
        return result;
    }
    if (value < low || value > high)
    {
        if (error == LH_ERR_CURRENTCROSSED || error == LH_ERR_VOLTAGECRISSED)
        {
            c->alarm[channelIndex - 1] = 1;
        }
        return error;
    }
    *(int*)((char*)&c->working.channel[channelIndex - 1] + field) = value;
    if (turnOn)
    {
        c->on[channelIndex - 1] = 1;
    }
    return LH_SUCCEED;
}

static int read_channel_value(int64_t handle, int channelIndex, size_t field, int* value)
{
    Controller* c;
    int result = find_channel(handle, channelIndex, &c);
    if (result == LH_SUCCEED)
    {
        *value = *(int*)((char*)&c->working.channel[channelIndex - 1] + field);
    }
    return result;
}

static int set_on(int64_t handle, int channelIndex, int on)
{
    Controller* c;
    int result = find_channel(handle, channelIndex, &c);
    if (result == LH_SUCCEED)
    {
        c->on[channelIndex - 1] = on;
    }
    return result;
}

static int set_address(int64_t handle, const char* address, size_t field)
{
    Controller* c = find(handle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    if (!is_ipv4(address))
    {
        return LH_ERR_PARAMETER;
    }
    strcpy((char*)&c->working + field, address);
    return LH_SUCCEED;
}

static int set_port(int64_t handle, int port, size_t field)
{
    Controller* c = find(handle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    if (!is_port(port))
    {
        return LH_ERR_PARAMETER;
    }
    *(int*)((char*)&c->working + field) = port;
    return LH_SUCCEED;
}

#define FIELD(name) offsetof(ChannelSettings, name)

int LHController_CreateEtheConnectionByIP(char* serverIPAddress, int serverPort, int64_t* ControllerHandle)
{
    if (!is_ipv4(serverIPAddress) || !is_port(serverPort))
    {
        return LH_ERR_CREATEETHECON_FAILED;
    }
    return open_controller(KIND_ETHE, 9600, ControllerHandle);
}

int LHController_DestroyEtheConnection(int64_t controllerHandle)
{
    return close_controller(KIND_ETHE, controllerHandle);
}

int LHController_InitSerialPort(char* comName, int baudrate, int64_t* controllerHandle)
{
    if (comName == NULL || comName[0] == '\0' || !is_baudrate(baudrate))
    {
        return LH_ERR_INITSERIAL_FAILED;
    }
    return open_controller(KIND_SERIAL, baudrate, controllerHandle);
}

int LHController_ReleaseSerialPort(int64_t controllerHandle)
{
    return close_controller(KIND_SERIAL, controllerHandle);
}

int LHController_CurrentConstantVoltageMode(int64_t controllerHandle, int channelIndex, int mode)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(mode), mode, 0, 1, LH_ERR_PARAMETERERROR, 0);
}

int LHController_ReadConstantVoltageMode(int64_t controllerHandle, int channelIndex, int* mode)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(mode), mode);
}

int LHController_SetTheOutputCurrent(int64_t controllerHandle, int channelIndex, int current)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(current), current, 0, 65535, LH_ERR_CURRENTCROSSED, 0);
}

int LHController_SetTheOutputCurrentON(int64_t controllerHandle, int channelIndex, int current)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(current), current, 0, 65535, LH_ERR_CURRENTCROSSED, 1);
}

int LHController_CurrentON(int64_t controllerHandle, int channelIndex, int current)
{
    return LHController_SetTheOutputCurrentON(controllerHandle, channelIndex, current);
}

int LHController_ReadCurrent(int64_t controllerHandle, int channelIndex, int* current)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(current), current);
}

int LHController_SetOutputVoltage(int64_t controllerHandle, int channelIndex, int voltage)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(voltage), voltage, 0, 65535, LH_ERR_VOLTAGECRISSED, 0);
}

int LHController_SetOutputVoltageON(int64_t controllerHandle, int channelIndex, int voltage)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(voltage), voltage, 0, 65535, LH_ERR_VOLTAGECRISSED, 1);
}

int LHController_ReadOutputVoltage(int64_t controllerHandle, int channelIndex, int* voltage)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(voltage), voltage);
}

int LHController_SetOutputVoltagePWMgrade(int64_t controllerHandle, int channelIndex, int pwmgrade)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(pwmgrade), pwmgrade, 0, 255, LH_ERR_BRIGHTESSVALUE_FAILED, 0);
}

int LHController_SetOutputVoltagePWMgradeON(int64_t controllerHandle, int channelIndex, int pwmgrade)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(pwmgrade), pwmgrade, 0, 255, LH_ERR_BRIGHTESSVALUE_FAILED, 1);
}

int LHController_OutputVoltagePWMgradeON(int64_t controllerHandle, int channelIndex, int pwmgrade)
{
    return LHController_SetOutputVoltagePWMgradeON(controllerHandle, channelIndex, pwmgrade);
}

int LHController_ReadOutputVoltagePWMgrade(int64_t controllerHandle, int channelIndex, int* pwmgrade)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(pwmgrade), pwmgrade);
}

int LHController_TurnonChannel(int64_t controllerHandle, int channelIndex)
{
    return set_on(controllerHandle, channelIndex, 1);
}

int LHController_TurnoffChannel(int64_t controllerHandle, int channelIndex)
{
    return set_on(controllerHandle, channelIndex, 0);
}

int LHController_TurnoffTurnonChannel(int64_t controllerHandle, char* channelIndex)
{
    int i, result;
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    result = check_flags(channelIndex);
    for (i = 0; result == LH_SUCCEED && i < CHANNELS; i++)
    {
        c->on[i] = channelIndex[i] == '1';
    }
    return result;
}

int LHController_SetTriggerWidth(int64_t controllerHandle, int channelIndex, int triggerWidth)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(triggerWidth), triggerWidth, 1, 65535, LH_ERR_TRIGGRRWIDTH, 0);
}

int LHController_ReadTriggerWidth(int64_t controllerHandle, int channelIndex, int* triggerWidth)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(triggerWidth), triggerWidth);
}

//a strobe leaves no state to read back, so only its arguments are checked
int LHController_AStrobeTrigger(int64_t controllerHandle, int channelIndex)
{
    Controller* c;
    return find_channel(controllerHandle, channelIndex, &c);
}

int LHController_ManyStrobeTrigger(int64_t controllerHandle, char* channelIndex)
{
    return find(controllerHandle) == NULL ? LH_ERR_INVALIDHANDLE : check_flags(channelIndex);
}

int LHController_TimeTrobeTrigger(int64_t controllerHandle, int channelIndex, int triggerWidth)
{
    Controller* c;
    int result = find_channel(controllerHandle, channelIndex, &c);
    if (result == LH_SUCCEED && (triggerWidth < 1 || triggerWidth > 65535))
    {
        return LH_ERR_TRIGGRRWIDTH;
    }
    return result;
}

int LHController_SetDefaultOutput(int64_t controllerHandle, int channelIndex, int channelDefault)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(channelDefault), channelDefault, 0, 1, LH_ERR_DEFAULT, 0);
}

int LHController_ReadDefaultOutput(int64_t controllerHandle, int channelIndex, int* channelDefault)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(channelDefault), channelDefault);
}

int LHController_SedExternalInputIOmode(int64_t controllerHandle, int channelIndex, int externalmode)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(inputMode), externalmode, 0, 1, LH_ERR_PARAMETER, 0);
}

int LHController_ReadExternalInputIOmode(int64_t controllerHandle, int channelIndex, int* externalmode)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(inputMode), externalmode);
}

int LHController_SedExternalOutputIOmode(int64_t controllerHandle, int channelIndex, int externalmode)
{
    return set_channel_value(controllerHandle, channelIndex, FIELD(outputMode), externalmode, 0, 1, LH_ERR_PARAMETER, 0);
}

int LHController_ReadExternalOutputIOmode(int64_t controllerHandle, int channelIndex, int* externalmode)
{
    return read_channel_value(controllerHandle, channelIndex, FIELD(outputMode), externalmode);
}

int LHController_SetOutput(int64_t controllerHandle, char* output)
{
    int result;
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    result = check_flags(output);
    if (result == LH_SUCCEED)
    {
        strcpy(c->output, output);
    }
    return result;
}

int LHController_ReadOutput(int64_t controllerHandle, char* output)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    strcpy(output, c->output);
    return LH_SUCCEED;
}

int LHController_ReadInput(int64_t controllerHandle, char* readInput)
{
    return LHController_ReadOutput(controllerHandle, readInput);
}

int LHController_Readalarm(int64_t controllerHandle, char* alarm)
{
    int i;
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    for (i = 0; i < CHANNELS; i++)
    {
        alarm[i] = c->alarm[i] ? '1' : '0';
    }
    alarm[CHANNELS] = '\0';
    return LH_SUCCEED;
}

int LHController_Clearedzalarm(int64_t controllerHandle)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    memset(c->alarm, 0, sizeof(c->alarm));
    return LH_SUCCEED;
}

//25 degrees plus one for each channel switched on
int LHController_Redtemperature(int64_t controllerHandle, int* temperature)
{
    int i;
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    *temperature = 25;
    for (i = 0; i < CHANNELS; i++)
    {
        *temperature += c->on[i];
    }
    return LH_SUCCEED;
}

//brings back the saved settings and switches each channel by its default output
int LHController_Reboot(int64_t controllerHandle)
{
    int i;
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    c->working = c->saved;
    for (i = 0; i < CHANNELS; i++)
    {
        c->on[i] = c->working.channel[i].channelDefault;
    }
    return LH_SUCCEED;
}

int LHController_Format(int64_t controllerHandle)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    c->working = c->saved = c->factory;
    return LH_SUCCEED;
}

int LHController_Save(int64_t controllerHandle)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    c->saved = c->working;
    return LH_SUCCEED;
}

int LHController_SetComBaudrate(int64_t controllerHandle, int baudrate)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    if (!is_baudrate(baudrate))
    {
        return LH_ERR_BAUDRATE;
    }
    c->working.baudrate = baudrate;
    return LH_SUCCEED;
}

int LHController_ReadComBaudrate(int64_t controllerHandle, int* baudrate)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    *baudrate = c->working.baudrate;
    return LH_SUCCEED;
}

int LHController_SetServerIP(int64_t controllerHandle, char* serverip)
{
    return set_address(controllerHandle, serverip, offsetof(Settings, serverIP));
}

int LHController_SetServerSubnetMask(int64_t controllerHandle, char* subnetmask)
{
    return set_address(controllerHandle, subnetmask, offsetof(Settings, subnetMask));
}

int LHController_SetServerGateway(int64_t controllerHandle, char* gateway)
{
    return set_address(controllerHandle, gateway, offsetof(Settings, gateway));
}

int LHController_SetClientIP(int64_t controllerHandle, char* clientIP)
{
    return set_address(controllerHandle, clientIP, offsetof(Settings, clientIP));
}

int LHController_SetServerPort(int64_t controllerHandle, int serverport)
{
    return set_port(controllerHandle, serverport, offsetof(Settings, serverPort));
}

int LHController_SetClientPort(int64_t controllerHandle, int clientport)
{
    return set_port(controllerHandle, clientport, offsetof(Settings, clientPort));
}

int LHController_ReadTCPIP(int64_t controllerHandle, char* serverIP, char* serverSubnetMask, char* serverGateway,
    char* clientIP, int* serverport, int* clientport)
{
    Controller* c = find(controllerHandle);
    if (c == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    strcpy(serverIP, c->working.serverIP);
    strcpy(serverSubnetMask, c->working.subnetMask);
    strcpy(serverGateway, c->working.gateway);
    strcpy(clientIP, c->working.clientIP);
    *serverport = c->working.serverPort;
    *clientport = c->working.clientPort;
    return LH_SUCCEED;
}

int LHController_Readversion(int64_t controllerHandle, char* version)
{
    if (find(controllerHandle) == NULL)
    {
        return LH_ERR_INVALIDHANDLE;
    }
    strcpy(version, "stand-in 1.0");
    return LH_SUCCEED;
}
