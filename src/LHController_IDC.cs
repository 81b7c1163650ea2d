/*
 * Wraps a native controller library through P/Invoke: private extern declarations bind to exports
 * of LHController_IDC.dll, and public instance methods forward each call along with the stored
 * ControllerHandle. A session starts with CreateEtheConnectionByIP or InitSerialPort, which let
 * the native side write a handle into the ControllerHandle field. Every other method then passes
 * that value, and DestroyEtheConnection or ReleaseSerialPort ends the session. Read methods give
 * native code either a pinned pointer to the caller's ref int or a StringBuilder buffer to fill.
 * Each public method returns the native int status unchanged, to be compared against the LH_
 * constants.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace LHController_IDC_CS
{
    /// <summary>
    /// One instance holds one handle at a time and takes no locks, so concurrent calls on the same
    /// instance reach native code with the same handle without any synchronisation from this class.
    /// Building it needs unsafe code enabled (AllowUnsafeBlocks) because of the pointer parameters
    /// and fixed blocks.
    /// </summary>
    public class LHController_IDC
    {
        /// <summary>
        /// Starts at 0, the default Int64, and is written only by native code through the pointers
        /// passed in CreateEtheConnectionByIP and InitSerialPort. A second create or init call
        /// replaces the stored value. Because the field is public, code that assigns to it changes
        /// which handle every later call sends.
        /// </summary>
        public Int64 ControllerHandle = new Int64();     //int64控制器指针地址

        //运行之前请确保文件内存在LHController_IDC.dll文件，否则会报DllNotFoundException的错误
        private const string OPTControler_DLL = "LHController_IDC.dll";     //dllImport,dll文件名



        /// <summary>
        /// No EntryPoint is given, so each extern's own name is the exported symbol that is looked
        /// up, and renaming one breaks its binding at its first call. Cdecl must match how the DLL
        /// exports the function. The string goes out with the C# default ANSI marshalling. The
        /// Int64* is where native code stores the new handle.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_CreateEtheConnectionByIP(string serverIPAddress, int serverPort, Int64* ControllerHandle);  //以太网名字:服务器IP+端口号

        /// <summary>
        /// Takes the handle by value, so native code cannot reset the managed field.
        /// ControllerHandle keeps its old value after this returns.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_DestroyEtheConnection(Int64 controllerHandle);//以太网控制器指针地址
        
        /// <summary>
        /// Same shape as the Ethernet create call: the port name and baud rate go in, and the
        /// handle comes back through the Int64* rather than through the return value.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_InitSerialPort(string comName, int baudrate, Int64* controllerHandle);//成功返回0，其它错误值返回上面错误值
        
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_ReleaseSerialPort(Int64 controllerHandle); //控制器指针          成功返回0，其它错误值返回上面错误值



        /// <summary>
        /// The mode int is passed through as is; nothing on the C# side rejects values other than
        /// the two in the comment.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_CurrentConstantVoltageMode(Int64 controllerHandle, int channelIndex, int mode);//控制器指针，通道号，值：1恒流，0恒压

        /// <summary>
        /// Pattern for every Read* extern with an int*: the reading is written through the pointer,
        /// and the return value carries only the status code.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadConstantVoltageMode(Int64 controllerHandle, int channelIndex, int* mode); //控制器指针，通道号，存储读取值的地址：1恒流，0恒压

        /// <summary>
        /// These three current setters have identical signatures and differ only in the exported
        /// function they reach.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetTheOutputCurrent(Int64 controllerHandle, int channelIndex, int current); //控制器指针，通道号，电流值漫射设定值单位MA，最大值65535

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetTheOutputCurrentON(Int64 controllerHandle, int channelIndex, int current);//控制器指针，通道号，电流值单位MA，最大值65535

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_CurrentON(Int64 controllerHandle, int channelIndex, int current); //控制器指针，通道号，电流值单位MA，最大值65535

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadCurrent(Int64 controllerHandle, int channelIndex, int* current);   //控制器指针，通道号，存储读取值的地址，电流值，单位MA

        /// <summary>
        /// The voltage setters mirror the current setters: the same handle, channel and int value,
        /// with only the export name changing.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetOutputVoltage(Int64 controllerHandle, int channelIndex, int voltage);   //控制器指针，通道号，电压值，单位MV，最大值65535

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetOutputVoltageON(Int64 controllerHandle, int channelIndex, int voltage);   //控制器指针，通道号，电压值单位MV，最大值65535

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadOutputVoltage(Int64 controllerHandle, int channelIndex, int* voltage);   //控制器指针，通道号，存储读取值的地址，电压值，单位MV

        /// <summary>
        /// The PWM grade setters come in three variants that differ only by export name. The C#
        /// side adds no logic to tell them apart.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetOutputVoltagePWMgrade(Int64 controllerHandle, int channelIndex, int pwmgrade);   //控制器指针，通道号，值

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetOutputVoltagePWMgradeON(Int64 controllerHandle, int channelIndex, int pwmgrade);   //控制器指针，通道号，值

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_OutputVoltagePWMgradeON(Int64 controllerHandle, int channelIndex, int pwmgrade);   //控制器指针，通道号，值

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadOutputVoltagePWMgrade(Int64 controllerHandle, int channelIndex, int* pwmgrade);   //控制器指针，通道号，存储读取值的地址，PWM灰度值

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_TurnonChannel(Int64 controllerHandle, int channelIndex);   //功能开启

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_TurnoffChannel(Int64 controllerHandle, int channelIndex);   //功能关闭

        /// <summary>
        /// A StringBuilder is marshalled as a writable character buffer, so native code can both
        /// read its text and write back into it. The text format the native side expects for a
        /// channel selection is not defined here.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_TurnoffTurnonChannel(Int64 controllerHandle, StringBuilder channelIndex);   //功能设定

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetTriggerWidth(Int64 controllerHandle, int channelIndex, int  triggerWidth);   //设定触发宽度

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadTriggerWidth(Int64 controllerHandle, int channelIndex, int* triggerWidth);   //读取触发宽度

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_AStrobeTrigger(Int64 controllerHandle, int channelIndex);   //单通道触发

        /// <summary>
        /// Selects several channels through a StringBuilder's text, where the single-channel
        /// trigger uses an int.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_ManyStrobeTrigger(Int64 controllerHandle, StringBuilder channelIndex);   //多通道触发

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_TimeTrobeTrigger(Int64 controllerHandle, int channelIndex, int triggerWidth);   //按时间触发输出

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetDefaultOutput(Int64 controllerHandle, int channelIndex, int channelDefault);   //默认输出设置

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadDefaultOutput(Int64 controllerHandle, int channelIndex, int* channelDefault);   //DefaultOutput

       
        /// <summary>
        /// The Sed spelling is the exported name and must stay as is for the lookup to succeed.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SedExternalInputIOmode(Int64 controllerHandle, int channelIndex, int externalmode);   //外部输入模式

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadExternalInputIOmode(Int64 controllerHandle, int channelIndex, int* externalmode);   //IO读取

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SedExternalOutputIOmode(Int64 controllerHandle, int channelIndex, int externalmode);   //IO控制

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadExternalOutputIOmode(Int64 controllerHandle, int channelIndex, int* externalmode);   //IO读取设定

   
        /// <summary>
        /// Native writes land in a buffer the marshaller sizes from the builder's Capacity, so
        /// callers must give it enough capacity before calling; the text is copied back into the
        /// builder on return.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_ReadInput(Int64 controllerHandle, StringBuilder readInput);   //读取输入状态

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetOutput(Int64 controllerHandle, StringBuilder output);   //控制器指针，通道号，开启或关闭

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_ReadOutput(Int64 controllerHandle, StringBuilder output);   //控制器指针，通道号，开启或关闭

        /// <summary>
        /// Alarm text also comes back through the StringBuilder buffer, so the same capacity rule
        /// applies.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_Readalarm(Int64 controllerHandle, StringBuilder alarm);   //读取报警

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_Clearedzalarm(Int64 controllerHandle);   //清除报警

        /// <summary>
        /// The only read besides the baud rate that needs no channel index: the value is for the
        /// whole controller.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_Redtemperature(Int64 controllerHandle, int* temperature);   //控制器指针，存储读取值的地址，温度值

        /// <summary>
        /// Reboot, Format and Save take only the handle and return a status; they carry no other
        /// data in either direction.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_Reboot(Int64 controllerHandle);   //重启

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_Format(Int64 controllerHandle);   //格式化

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_Save(Int64 controllerHandle);   //SAVE

        /// <summary>
        /// Paired with ReadComBaudrate below, which returns the value through an int*.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetComBaudrate(Int64 controllerHandle, int baudrate);   //设定串口波特率

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadComBaudrate(Int64 controllerHandle, int* baudrate);   //读取串口波特率

        /// <summary>
        /// Plain string parameters are in-only: native code receives a temporary ANSI copy and
        /// cannot write back into the caller's string.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetServerIP(Int64 controllerHandle, string serverip);   //设定IP

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetServerSubnetMask(Int64 controllerHandle, string subnetmask);   //设定子网掩码

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetServerGateway(Int64 controllerHandle, string gateway);   //默认网关

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetClientIP(Int64 controllerHandle, string clientIP);

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetServerPort(Int64 controllerHandle, int serverport);

        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_SetClientPort(Int64 controllerHandle, int clientport);

        /// <summary>
        /// Returns four text settings and two ints in one call: each StringBuilder needs enough
        /// capacity for its text, and both int* arguments receive port numbers.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int LHController_ReadTCPIP(Int64 controllerHandle, StringBuilder serverIP, StringBuilder serverSubnetMask, StringBuilder serverGateway,
             StringBuilder clientIP, int* serverport, int* clientport);   //读取TCP/IP设置

        /// <summary>
        /// The version text is written into the caller's StringBuilder under the same capacity rule
        /// as the other buffer reads.
        /// </summary>
        [DllImport(OPTControler_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LHController_Readversion(Int64 controllerHandle, StringBuilder version);   // 控制器指针，读取版本号



        //定义错误值
        public const int LH_SUCCEED = (0);
        /// <summary>
        /// Failure codes run consecutively from 1001 to 1059 with no gaps, and only LH_SUCCEED is
        /// zero, so comparing a return value with LH_SUCCEED separates success from every listed
        /// failure.
        /// </summary>
        public const int LH_ERR_CREATEETHECON_FAILED = (1001);
        public const int LH_ERR_UNKNOWN = (1002);
        public const int LH_ERR_INVALIDHANDLE = (1003);
        public const int LH_ERR_MAXIMUM = (1004);
        public const int LH_ERR_INITSERIAL_FAILED = (1005);
        public const int LH_ERR_SEND_DATA = (1006);
        public const int LH_ERR_CHINDEX_OUTRANGE = (1007);
        public const int LH_ERR_DISCONNECTED = (1008);
        public const int LH_ERR_CHINDEX_LACK = (1009);
        public const int LH_ERR_PARAMETERERROR = (1010);
        public const int LH_ERR_CURRENTCONSTABTVOLTAGEMODE_FAILED = (1011);
        public const int LH_ERR_READCURRENTCONSTABTVOLTAGEMODE_FAILED = (1012);
        public const int LH_ERR_CURRENTCROSSED = (1013);
        public const int LH_ERR_SETTGEOUTPTCURRENT_FAILED = (1014);
        public const int LH_ERR_SETTGEOUTPTCURRENTON_FAILED = (1015);
        public const int LH_ERR_CURRENTON_FAILED = (1016);
        public const int LH_ERR_READCURRENT_FAILED = (1017);

        /// <summary>
        /// The CRISSED and CONSTABT spellings in these names are part of the public constant names,
        /// so callers depend on them as written.
        /// </summary>
        public const int LH_ERR_VOLTAGECRISSED = (1018);
        public const int LH_ERR_SETOUTPUTVOLTAGE_FAILED = (1019);
        public const int LH_ERR_SETOUTPUTVOLTAGEON_FAILED = (1020);
        public const int LH_ERR_READOUTPUTVOLTAGE_FAILED = (1021);
        public const int LH_ERR_BRIGHTESSVALUE_FAILED = (1022);
        public const int LH_ERR_SETOUTPUTVOLTAGEPWMGRADE_FAILED = (1023);
        public const int LH_ERR_SETOUTPUTVOLTAGEPWMGRADEON_FAILED = (1024);
        public const int LH_ERR_OUTPUTVOLTAGEPWMGRADEON_FAILED = (1025);
        public const int LH_ERR_READBRIGHTNESS_FAILED = (1026);
        public const int LH_ERR_TURNONCH_FAILED = (1027);
        public const int LH_ERR_TURNOFFCH_FAILED = (1028);

        public const int LH_ERR_SETEXTERNALINPUTIOMODE_FAILED = (1029);
        public const int LH_ERR_READEXTERNALINPUTIOMODE_FAILED = (1030);
        public const int LH_ERR_SEDEXTERNALOUTPUTIOMODE_FAILED = (1031);
        public const int LH_ERR_READEXTERNALOUTPUTIOMODE_FAILED = (1032);
        public const int LH_ERR_READOUTPUT_FAILED = (1033);
        public const int LH_ERR_TRIGGRRWIDTH = (1034);
        public const int LH_ERR_VOLTAGE = (1035);
        public const int LH_ERR_DEFAULT = (1036);
        public const int LH_ERR_BAUDRATE = (1037);
        public const int LH_ERR_PARAMETER = (1038);

        /// <summary>
        /// The FAILD spelling in this block is part of the constant names and must be matched
        /// exactly by calling code.
        /// </summary>
        public const int LH_ERR_STROBETRIGGER_FAILED = (1039);
        public const int LH_ERR_SETTRIGGERWIDTH_FAILED = (1040);
        public const int LH_ERR_READTRIGGERWIDTH_FAILED = (1041);
        public const int LH_ERR_SETDEFAULTOUTPUT_FAILD = (1042);
        public const int LH_ERR_READINPUT_FAILD = (1043);
        public const int LH_ERR_SETOUTPUT_FAILD = (1044);
        public const int LH_ERR_READALARM_FAILD = (1045);
        public const int LH_ERR_CLEAREDZALARM_FAILD = (1046);
        public const int LH_ERR_REDTEMPERATURE_FAILD = (1047);
        public const int LH_ERR_REBOOT_FAILD = (1048);

        public const int LH_ERR_FORMAT_FAILD = (1049);
        public const int LH_ERR_SAVE_FAILD = (1050);
        public const int LH_ERR_SETCOMBAUDRATE_FAILD = (1051);
        public const int LH_ERR_SETSERVERIP_FAILD = (1052);
        public const int LH_ERR_SETSERVERSUBNETMASK_FAILD = (1053);
        public const int LH_ERR_SETSERVERGATEWAY_FAILD = (1054);
        public const int LH_ERR_SETCLIENTIP_FAILD = (1055);
        public const int LH_ERR_SETSERVERPORT_FAILD = (1056);
        public const int LH_ERR_SETCLIENTPORT_FAILD = (1057);
        public const int LH_ERR_READTCPIP_FAILD = (1058);

        /// <summary>
        /// Highest listed code. A status above this, or between 1 and 1000, matches no constant
        /// here.
        /// </summary>
        public const int LH_ERR_READVERSION_FAILD = (1059);

        //------------------------------功能函数实现-------------------------------------

        //设置以太网控制器功能函数：
        //IP：string serverIPAddress	
        //port：int serverPort
        //成功返回0，其它错误值返回上面错误值
        public int CreateEtheConnectionByIP(string serverIPAddress, int serverPort)
        {
            // The unsafe block is needed only to take the field's address, and it requires
            // compiling with unsafe code allowed.
            unsafe
            {
                // ControllerHandle lives inside this heap object, so fixed pins the object and the
                // GC cannot move the field while native code writes through the pointer. The
                // pointer is valid only inside the block, so native code must finish writing
                // before it returns.
                fixed (Int64* ControllerHandle_ptr = &ControllerHandle)
                {
                    // Returning from inside fixed still unpins on exit. Example:
                    // CreateEtheConnectionByIP(ip, port) returns 0, and from then on
                    // ControllerHandle holds the value that every later call sends.
                    return (LHController_CreateEtheConnectionByIP(serverIPAddress, serverPort, ControllerHandle_ptr));
                }
            }
        }

        //释放以太网控制器功能函数
        public int DestroyEtheConnection()
        {
            // Sends the current field value. The field is not cleared afterwards, so later calls
            // on this instance send the same value again.
            return (LHController_DestroyEtheConnection(ControllerHandle));
        }

        //初始化串口
        public int InitSerialPort(string comName, int baudrate)
        {
            unsafe
            {
                // Same pinning as the Ethernet path: native code writes the serial handle into the
                // same field, replacing any handle stored earlier.
                fixed (Int64* ControllerHandle_ptr = &ControllerHandle)
                {
                    return (LHController_InitSerialPort(comName, baudrate, ControllerHandle_ptr));
                }
            }
        }

        //释放串口控制器功能函数
        public int ReleaseSerialPort()
        {
            // Counterpart of InitSerialPort; like DestroyEtheConnection, it leaves
            // ControllerHandle unchanged after the call.
            return (LHController_ReleaseSerialPort(ControllerHandle));
        }

        public int CurrentConstantVoltageMode(int channelIndex, int mode)  //控制器指针，通道号，值：1恒流，0恒压
        {
            // Channel and mode are forwarded without checks, so an out-of-range channel shows up
            // only as the returned status.
            return (LHController_CurrentConstantVoltageMode(ControllerHandle, channelIndex, mode));
        }

        public int ReadConstantVoltageMode(int channelIndex, ref int Mode)  //控制器指针，通道号，存储读取值的地址：1恒流，0恒压
        {
            unsafe
            {
                // A ref int may point into a heap object or an array element, so fixed pins it for
                // the native write. For a local variable the pin changes nothing.
                fixed (int* Mode_ptr = &Mode)
                {
                    // Native code writes straight into the caller's variable through the pinned
                    // address, so no copy-back step is needed.
                    return (LHController_ReadConstantVoltageMode(ControllerHandle, channelIndex, Mode_ptr));
                }
            }
        }

        /// <summary>
        /// Forwarded without any range check on the C# side. An int above the commented maximum
        /// still reaches native code.
        /// </summary>
        public int SetTheOutputCurrent(int channelIndex, int current)  //控制器指针，通道号，电流值漫射设定值单位MA，最大值65535
        {
            return (LHController_SetTheOutputCurrent(ControllerHandle, channelIndex, current));
        }

        public int SetTheOutputCurrentON(int channelIndex, int current)  //控制器指针，通道号，电流值单位MA，最大值65535
        {
            return (LHController_SetTheOutputCurrentON(ControllerHandle, channelIndex, current));
        }

        /// <summary>
        /// Same parameters as the two setters above, but it calls a separate export, so the three
        /// are not interchangeable at the native level.
        /// </summary>
        public int CurrentON(int channelIndex, int current)  //控制器指针，通道号，电流值单位MA，最大值65535
        {
            return (LHController_CurrentON(ControllerHandle, channelIndex, current));
        }

        public int ReadCurrent(int channelIndex, ref int Current)  //控制器指针，通道号，电流值，单位MA  ，读指针（输入时先预留空间来存放读到的值）
        {
            unsafe
            {
                fixed (int* Current_ptr = &Current)
                {
                    // Example: int c = 0; ReadCurrent(1, ref c) returns 0 and leaves the channel-1
                    // reading in c. On a nonzero return, c should not be treated as a reading.
                    return (LHController_ReadCurrent(ControllerHandle, channelIndex, Current_ptr));
                }
            }
        }


        public int SetOutputVoltage(int channelIndex, int voltage)  //控制器指针，通道号，电压值，单位MV，最大值65535
        {
            // Forwards the raw int; the commented unit and maximum are not enforced here.
            return (LHController_SetOutputVoltage(ControllerHandle, channelIndex, voltage));
        }

        public int SetOutputVoltageON(int channelIndex, int voltage)
        {
            return (LHController_SetOutputVoltageON(ControllerHandle, channelIndex, voltage));
        }

        public int ReadOutputVoltage(int channelIndex, ref int Voltage)
        {
            unsafe
            {
                fixed (int* Voltage_ptr = &Voltage)
                {
                    // Same pinned out-parameter pattern as ReadCurrent, with the voltage value
                    // written into the caller's variable.
                    return (LHController_ReadOutputVoltage(ControllerHandle, channelIndex, Voltage_ptr));
                }
            }
        }

        public int SetOutputVoltagePWMgrade(int channelIndex, int pwmgrade)
        {
            // The PWM grade value goes through unchecked, because no range is enforced or
            // documented in the C# code.
            return (LHController_SetOutputVoltagePWMgrade(ControllerHandle, channelIndex, pwmgrade));
        }

        public int SetOutputVoltagePWMgradeON(int channelIndex, int pwmgrade)
        {
            return (LHController_SetOutputVoltagePWMgradeON(ControllerHandle, channelIndex, pwmgrade));
        }

        public int OutputVoltagePWMgradeON(int channelIndex, int pwmgrade)
        {
            // Distinct from SetOutputVoltagePWMgradeON only by the export it reaches; the argument
            // handling is identical.
            return (LHController_OutputVoltagePWMgradeON(ControllerHandle, channelIndex, pwmgrade));
        }

        public int ReadOutputVoltagePWMgrade(int channelIndex, ref int Pwmgrade)
        {
            unsafe
            {
                fixed (int* Pwmgrade_ptr = &Pwmgrade)
                {
                    // The grade comes back through the pinned pointer, and the return value is
                    // only the status.
                    return (LHController_ReadOutputVoltagePWMgrade(ControllerHandle, channelIndex, Pwmgrade_ptr));
                }
            }
        }

        public int TurnonChannel(int channelIndex)   //功能开启
        {
            // Single channel by index; there is no local tracking of which channels are on.
            return (LHController_TurnonChannel(ControllerHandle, channelIndex));
        }
        public int TurnoffChannel(int channelIndex)   //功能关闭
        {
            return (LHController_TurnoffChannel(ControllerHandle, channelIndex));
        }
        /// <summary>
        /// The StringBuilder lets one call address several channels through its text. Native code
        /// may also write back into it.
        /// </summary>
        public int TurnoffTurnonChannel(StringBuilder channelIndex)   //功能设定
        {
            return (LHController_TurnoffTurnonChannel(ControllerHandle, channelIndex));
        }

        public int SetTriggerWidth(int channelIndex, int  triggerWidth)   //设定触发宽度
        {
            // The width int is forwarded as is, and no unit is stated on the C# side.
            return (LHController_SetTriggerWidth(ControllerHandle, channelIndex, triggerWidth));
        }

        public int ReadTriggerWidth(int channelIndex, ref int TriggerWidth)   //读取触发宽度
        {
            unsafe
            {
                fixed (int* TriggerWidth_ptr = &TriggerWidth)
                {
                    // Reads back what SetTriggerWidth stored, through the same pinned ref-int
                    // pattern.
                    return (LHController_ReadTriggerWidth(ControllerHandle, channelIndex, TriggerWidth_ptr));
                }
            }
        }

        public int AStrobeTrigger(int channelIndex)   //单通道触发
        {
            // Fires one channel by index, while ManyStrobeTrigger below selects channels through
            // text.
            return (LHController_AStrobeTrigger(ControllerHandle, channelIndex));
        }

        public int ManyStrobeTrigger(StringBuilder channelIndex)   //多通道触发
        {
            // Channel selection travels as StringBuilder text, so the buffer must hold the full
            // selection string.
            return (LHController_ManyStrobeTrigger(ControllerHandle, channelIndex));
        }

        public int TimeTrobeTrigger(int channelIndex, int triggerWidth)   //按时间触发输出
        {
            // Combines a channel and a width in one call, without a separate SetTriggerWidth
            // first.
            return (LHController_TimeTrobeTrigger(ControllerHandle, channelIndex, triggerWidth));
        }

        public int SetDefaultOutput(int channelIndex, int channelDefault)   //默认输出设置
        {
            // Paired with ReadDefaultOutput; the value is forwarded unchecked.
            return (LHController_SetDefaultOutput(ControllerHandle, channelIndex, channelDefault));
        }

        public int ReadDefaultOutput(int channelIndex, ref int ChannelDefault)   //DefaultOutput
        {
            unsafe
            {
                fixed (int* DefaultOutput_ptr = &ChannelDefault)
                {
                    // Writes into the caller's ChannelDefault variable through the pinned pointer.
                    return (LHController_ReadDefaultOutput(ControllerHandle, channelIndex, DefaultOutput_ptr));
                }
            }
        }

        public int SedExternalInputIOmode(int channelIndex, int externalmode)   //外部输入模式
        {
            // Input IO mode per channel; the mode int is passed through without validation.
            return (LHController_SedExternalInputIOmode(ControllerHandle, channelIndex, externalmode));
        }

        public int ReadExternalInputIOmode(int channelIndex, ref int Externalmode)   //IO读取
        {
            unsafe
            {
                fixed (int* Externalmode_ptr = &Externalmode)
                {
                    // Reads the input IO mode back into the caller's variable.
                    return (LHController_ReadExternalInputIOmode(ControllerHandle, channelIndex, Externalmode_ptr));
                }
            }
        }

        public int SedExternalOutputIOmode(int channelIndex, int externalmode)   //IO控制
        {
            // Output counterpart of SedExternalInputIOmode, with the same Sed spelling kept in the
            // name.
            return (LHController_SedExternalOutputIOmode(ControllerHandle, channelIndex, externalmode));
        }

        public int ReadExternalOutputIOmode(int channelIndex, ref int Externalmode)   //IO读取设定
        {
            unsafe
            {
                fixed (int* Externalmode_ptr = &Externalmode)
                {
                    // Reads the output IO mode through the same pinned-pointer pattern.
                    return (LHController_ReadExternalOutputIOmode(ControllerHandle, channelIndex, Externalmode_ptr));
                }
            }
        }

        public int ReadInput(StringBuilder ReadInput)   //读取输入状态
        {
            // The input state comes back as text in the caller's StringBuilder, so it needs enough
            // Capacity.
            return (LHController_ReadInput(ControllerHandle, ReadInput));
        }

        public int SetOutput(StringBuilder output)   //控制器指针，通道号，开启或关闭
        {
            // Uses a StringBuilder even though it sets values, so the text is sent and native code
            // could also write back into it.
            return (LHController_SetOutput(ControllerHandle, output));
        }

        public int ReadOutput(StringBuilder output)   //控制器指针，通道号，开启或关闭
        {
            // Fills the caller's buffer with the output state text.
            return (LHController_ReadOutput(ControllerHandle, output));
        }

        public int Readalarm(StringBuilder alarm)   //读取报警
        {
            // Alarm state as text; Clearedzalarm below clears it.
            return (LHController_Readalarm(ControllerHandle, alarm));
        }

        public int Clearedzalarm()   //清除报警
        {
            // Takes only the handle and carries no data besides the status.
            return (LHController_Clearedzalarm(ControllerHandle));
        }

        public int Redtemperature(ref int Temperature)   //控制器指针，存储读取值的地址，温度值
        {
            unsafe
            {
                fixed (int* Temperature_ptr = &Temperature)
                {
                    // Writes a single controller-wide temperature into the caller's int.
                    return (LHController_Redtemperature(ControllerHandle, Temperature_ptr));
                }
            }
        }

        public int Reboot()   //重启
        {
            // Only the status comes back. What state the handle is in after a reboot is not
            // handled by this class.
            return (LHController_Reboot(ControllerHandle));
        }

        public int Format()   //格式化
        {
            // Same handle-only call shape as Reboot and Save.
            return (LHController_Format(ControllerHandle));
        }

        public int Save()   //SAVE
        {
            // Handle-only call; the returned status tells whether it succeeded.
            return (LHController_Save(ControllerHandle));
        }
        public int SetComBaudrate(int baudrate)   //设定串口波特率
        {
            // The new rate is sent as a raw int with no local check against supported rates.
            return (LHController_SetComBaudrate(ControllerHandle, baudrate));
        }
        public int ReadComBaudrate(ref int Baudrate)   //读取串口波特率
        {
            unsafe
            {
                fixed (int* Baudrate_ptr = &Baudrate)
                {
                    // The baud rate comes back through the pinned pointer.
                    return (LHController_ReadComBaudrate(ControllerHandle, Baudrate_ptr));
                }
            }
        }

        public int SetServerIP(string Serverip)   //设定IP
        {
            // The address text is sent as a plain string and cannot be written back. Its format is
            // checked, if anywhere, in native code.
            return (LHController_SetServerIP(ControllerHandle, Serverip));
        }
        public int SetServerSubnetMask(string Subnetmask)   //设定子网掩码
        {
            return (LHController_SetServerSubnetMask(ControllerHandle, Subnetmask));
        }
        public int SetServerGateway(string Gateway)   //默认网关
        {
            // The gateway setter follows the same in-only string pattern as the IP and mask
            // setters.
            return (LHController_SetServerGateway(ControllerHandle, Gateway));
        }

        public int SetClientIP(string ClientIP)
        {
            // Client address setter; it uses the same in-only string marshalling.
            return (LHController_SetClientIP(ControllerHandle, ClientIP));
        }
        public int SetServerPort(int serverport)
        {
            // Port numbers are plain ints with no range check here.
            return (LHController_SetServerPort(ControllerHandle, serverport));
        }

        public int SetClientPort(int clientport)
        {
            return (LHController_SetClientPort(ControllerHandle, clientport));
        }
        /// <summary>
        /// All six arguments are outputs: each builder needs capacity for its text, and both ref
        /// ints are overwritten on the native side.
        /// </summary>
        public int ReadTCPIP(StringBuilder ServerIP, StringBuilder ServerSubnetMask, StringBuilder ServerGateway,
            StringBuilder ClientIP, ref int Serverport, ref int Clientport)   //读取TCP/IP设置
        {
            unsafe
            {
                // Each ref int needs its own fixed statement, so the two are nested and both stay
                // pinned for the whole native call.
                fixed (int* Serverport_ptr = &Serverport)
                {
                    fixed (int* Clientport_ptr = &Clientport)
                    {
                        // On return, native code has filled the four builders and written both
                        // port values into the caller's variables.
                        return (LHController_ReadTCPIP(ControllerHandle, ServerIP, ServerSubnetMask, ServerGateway, ClientIP, Serverport_ptr,
                            Clientport_ptr));
                    }
                }
            }
        }

        public int Readversion(StringBuilder Version)   // 控制器指针，读取版本号
        {
            // The version text is written into the caller's StringBuilder, which must be given
            // enough capacity first.
            return (LHController_Readversion(ControllerHandle, Version));
        }

    }
}
