/* Stand-in for MXOTDLL.dll, the fingerprint reader's native library that 016 (FingerReader.DeviceManager) calls
   through P/Invoke. It holds only MXIdentify, the call of the match path (FingerPrintReader.CompareFingerPrints):
   it compares two 256-byte feature templates (HID_FEATURE_LIMIT) and gives the share of equal bytes, 0 to 100.
   Built by the tests as libMXOTDLL.so beside them: gcc -shared -fPIC -Wl,-soname,MXOTDLL.dll -o libMXOTDLL.so MXOTDLL.c */
#define FEATURE_LIMIT 256

int MXIdentify(const unsigned char *src, const unsigned char *des)
{
    int iguales = 0;
    for (int i = 0; i < FEATURE_LIMIT; i++)
        if (src[i] == des[i])
            iguales++;
    return iguales * 100 / FEATURE_LIMIT;
}
