/*
 * Static wrappers turn DeviceManager's native status codes into booleans, feature arrays or
 * FigerPrintDeviceException. InitializeDevice opens the device and sets the lamps, and
 * ReleaseDevice switches the lamps off and closes it. The read methods capture a 256x304 image and
 * extract a 256-byte feature buffer, which CompareFingerPrints passes to MXIdentify. The static
 * redLampOn flag is shared by InitializeDevice and ReadFingerFromDevice to blink lamp 1 across
 * calls.
 */
using System;
using System.IO;
using System.Media;
using System.Threading;

namespace FingerReader
{
    public class FingerPrintReader
    {
        /// <summary>
        /// Process-wide toggle for lamp 1, reset to false by InitializeDevice and flipped on every
        /// ReadFingerFromDevice call.
        /// </summary>
        private static bool redLampOn;

        public static void InitializeDevice()
        {
            try
            {
                // A return of 1 is success: lamp 0 lit, lamp 1 off.
                if (DeviceManager.MXInitDev(0) == 1)
                {
                    DeviceManager.MXLampOnOff(0, true);
                    DeviceManager.MXLampOnOff(1, false);
                    redLampOn = false;
                }
                else
                {
                    // The failure lights lamp 1. The exception thrown next is caught below and
                    // wrapped again, so callers get one whose inner exception is of the same type.
                    DeviceManager.MXLampOnOff(1, true);
                    throw new FigerPrintDeviceInicialitationException("Ocurrió un error al inicializar el lector de huellas digitales.");
                }
            }
            catch (Exception e)
            {
                throw new FigerPrintDeviceInicialitationException("Ocurrió un error al inicializar el lector de huellas digitales.", e);
            }
        }

        public static void ReleaseDevice(bool throwExceptionOnError)
        {
            try
            {
                // Lamps are switched off while the device is still open.
                DeviceManager.MXLampOnOff(0, false);
                DeviceManager.MXLampOnOff(1, false);

                if (DeviceManager.MXReleaseDev() == 0)
                {
                    // With the flag false, both a 0 return and any exception are silently ignored.
                    if(throwExceptionOnError)
                    {
                        throw new FigerPrintDeviceException("Ocurrió un error al liberar el lector de huellas digitales.");
                    }
                }
            }
            catch (Exception e)
            {
                if (throwExceptionOnError)
                {
                    throw new FigerPrintDeviceException("Ocurrió un error al liberar el lector de huellas digitales.", e);
                }
            }
        }

        public static bool IsFigerOnDevice()
        {

            try
            {
                // Only 1 counts as a finger present; detection plays two beeps.
                if (DeviceManager.MXIsFingerOn() == 1)
                {
                    SystemSounds.Beep.Play();
                    SystemSounds.Beep.Play();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                throw new FigerPrintDeviceException("Ocurrió un error al consultar si hay un dedo en el lector de huellas digitales.", e);
            }
        }

        public static byte[] ReadFingerFromDevice15Times()
        {
            const int HID_IMAGE_WIDTH = 256;
            const int HID_IMAGE_HEIGHT = 304;
            const int HID_FEATURE_LIMIT = 256;

            try
            {
                // 256x304 = 77,824 contiguous bytes; passing element [0,0] by ref hands native
                // code the start of the whole block.
                byte[,] FingerBuf = new byte[HID_IMAGE_WIDTH, HID_IMAGE_HEIGHT];
                byte[] FeatureBuf = new byte[HID_FEATURE_LIMIT];
                int IsFingerOn=0;

                bool lampOn = false;
                // Polls up to 16 times (i from 15 down to 0) at 300 ms each, about 4.8 s, blinking
                // lamp 1, and stops at the first non-zero result. Example: a finger seen on the
                // third poll stops the loop after 900 ms. The sensor is read afterwards even if no
                // finger was found.
                for (int i = 15; IsFingerOn == 0 && i >= 0; i--)
                {
                    IsFingerOn = DeviceManager.MXIsFingerOn();
                    Thread.Sleep(300);
                    DeviceManager.MXLampOnOff(1, lampOn);
                    lampOn = !lampOn;
                }
                DeviceManager.MXLampOnOff(1, false);

                int IsReadFingerOk = DeviceManager.MXReadFingerFromSensor(ref FingerBuf[0, 0]);

                if (IsReadFingerOk != 1)
                {
                    throw new FigerPrintDeviceException("Ocurrió un error al leer del lector de huellas digitales.");
                }

                if (IsReadFingerOk == 1)
                {
                    // Image is written to the temp folder under a 32-hex-digit GUID name; the path
                    // is not kept.
                    if (DeviceManager.MXSaveFingerToFile(ref FingerBuf[0, 0], Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp")) != 1)
                    {
                        throw new FigerPrintDeviceException("Ocurrió un error al guardar la huella digital.");
                    }

                    // Extraction success is 0, unlike the other calls, where success is 1.
                    if (DeviceManager.MXExtract(ref FingerBuf[0, 0], ref FeatureBuf[0])!=0)
                    {
                        throw new FigerPrintDeviceException("Ocurrió un error al extraer el minutiae de la huella digital.");
                    }

                    return FeatureBuf;
                }
            }
            catch (Exception e)
            {
                // Every failure, including the exceptions thrown above, reaches the caller wrapped
                // once more.
                throw new FigerPrintDeviceException("Ocurrió un error al leer del lector de huellas digitales.", e);
            }

            return null;
        }

        /// <summary>
        /// Single non-blocking attempt that returns null when no finger is present, the read fails
        /// or extraction returns non-zero.
        /// </summary>
        public static byte[] ReadFingerFromDevice()
        {
            const int HID_IMAGE_WIDTH = 256;
            const int HID_IMAGE_HEIGHT = 304;
            const int HID_FEATURE_LIMIT = 256;

            try
            {
                byte[,] FingerBuf = new byte[HID_IMAGE_WIDTH, HID_IMAGE_HEIGHT];
                byte[] FeatureBuf = new byte[HID_FEATURE_LIMIT];

                // The finally block switches lamp 1 off, so it is lit only during alternate calls.
                // Example: after InitializeDevice, calls 1 and 3 light it and call 2 leaves it
                // dark.
                redLampOn = !redLampOn;
                DeviceManager.MXLampOnOff(1, redLampOn);

                if (DeviceManager.MXIsFingerOn() == 1)
                {
                    int IsReadFingerOk = DeviceManager.MXReadFingerFromSensor(ref FingerBuf[0, 0]);

                    // Beeps after every read attempt, whether or not it succeeded.
                    SystemSounds.Beep.Play();
                    SystemSounds.Beep.Play();

                    if (IsReadFingerOk != 1)
                    {
                        return null;
                    }

                    if (DeviceManager.MXExtract(ref FingerBuf[0, 0], ref FeatureBuf[0]) != 0)
                    {
                        return null;
                    }

                    return FeatureBuf;
                }
            }
            catch (Exception e)
            {
                throw new FigerPrintDeviceException("!!Ocurrió un error al leer del lector de huellas digitales.", e);
            }
            finally
            {
                DeviceManager.MXLampOnOff(1, false);
            }

            return null;
        }

        public static Int32 CompareFingerPrints(byte[] src, byte[] des)
        {
            try
            {
                // MXIdentify's raw result is returned uninterpreted. A null or empty array makes
                // src[0] or des[0] throw, which arrives wrapped in FigerPrintDeviceException.
                return DeviceManager.MXIdentify(ref src[0], ref des[0]);
            }
            catch (Exception e)
            {
                throw new FigerPrintDeviceException("!!Ocurrió un error al comparar dos huellas digitales.", e);
            }
        }
    }
}
