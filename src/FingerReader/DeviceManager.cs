/*
 * P/Invoke declarations for the native MXOTDLL.dll fingerprint sensor library. They cover opening
 * and closing the device, lamps, finger detection, image capture, saving and loading images and
 * feature buffers as files, feature extraction and matching. Each returns the native int status
 * unchanged, and FingerPrintReader decides which values mean success.
 */
using System;
using System.Runtime.InteropServices;

namespace FingerReader
{
    public class DeviceManager
    {
        [DllImport("MXOTDLL.dll", EntryPoint = "MXInitDev")]
        public extern static int MXInitDev(int hwndPreview);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXReleaseDev")]
        public extern static int MXReleaseDev();
        [DllImport("MXOTDLL.dll", EntryPoint = "MXIsFingerOn")]
        public extern static int MXIsFingerOn();
        [DllImport("MXOTDLL.dll", EntryPoint = "MXLampOnOff")]
        public extern static int MXLampOnOff(int nLamp, Boolean bOn);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXDetectFinger")]
        public extern static int MXDetectFinger(ref byte FingerBuf);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXReadFingerFromSensor")]
        public extern static int MXReadFingerFromSensor(ref byte FingerBuf);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXSaveFingerToFile")]
        public extern static int MXSaveFingerToFile(ref byte FingerBuf, string strFingerName);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXSaveFeatureToFile")]
        public extern static int MXSaveFeatureToFile(ref byte FeatureBuf, string strFeatureName);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXExtract")]
        public extern static int MXExtract(ref byte FingerBuf, ref byte FeatureBuf);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXLoadFeatureFromFile")]
        public extern static int MXLoadFeatureFromFile(string strFeatureName, ref byte FeatureBuf);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXLoadFingerFromFile")]
        public extern static int MXLoadFingerFromFile(string strFingerName, ref byte FeatureBuf);
        [DllImport("MXOTDLL.dll", EntryPoint = "MXIdentify")]
        public extern static int MXIdentify(ref byte SrcFeatureBuf, ref byte DesFeatureBuf);
    }
}
