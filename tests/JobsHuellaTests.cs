using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Job 4: fingerprint enrolment and sign-in; templates are matched by the reader library's MXIdentify
    // (stand-in stubs/MXOTDLL, built here beside the tests as libMXOTDLL.so).
    public class JobsHuellaTests
    {
        [DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string file, int mode);

        // The tests run from a shadow copy, where Mono does not look: the library is loaded here under the
        // name the code asks for (its soname), so the code's DllImport finds it loaded.
        static JobsHuellaTests()
        {
            var lib = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libMXOTDLL.so");
            var c = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/MXOTDLL/MXOTDLL.c");
            if (!File.Exists(lib) || File.GetLastWriteTimeUtc(lib) < File.GetLastWriteTimeUtc(c))
                using (var gcc = Process.Start(new ProcessStartInfo("gcc", $"-shared -fPIC -Wl,-soname,MXOTDLL.dll -o \"{lib}\" \"{c}\"") { UseShellExecute = false }))
                {
                    gcc.WaitForExit();
                    Assert.Equal(0, gcc.ExitCode);
                }
            Assert.NotEqual(IntPtr.Zero, dlopen(lib, 2 | 0x100));
        }

        // A 256-byte feature template as the reader extracts it.
        static byte[] Plantilla()
        {
            var t = new byte[256];
            new Random().NextBytes(t);
            return t;
        }

        [Fact]
        public void EnrolledFingerSignsTheUserInUntilItIsDeleted()
        {
            var usuario = Db.NewUsuario();
            var huella = Plantilla();
            Db.Branch.SaveFingerPrint(new EntityID<Usuario>(usuario.ID), huella, 2);

            // a later read of the same finger differs a little
            var lectura = (byte[])huella.Clone();
            for (int i = 0; i < 20; i++) lectura[i * 12] ^= 0xFF;
            Assert.Equal(usuario.ID, CommonFacade.GetUsuarioByMinuteae(lectura).ID);
            Assert.Null(CommonFacade.GetUsuarioByMinuteae(Plantilla()));

            // the same finger can't be enrolled for another user
            var otro = Db.NewUsuario();
            var e = Assert.Throws<BusinessException>(() => Db.Branch.SaveFingerPrint(new EntityID<Usuario>(otro.ID), lectura, 1));
            Assert.Contains(usuario.NombreUsuario, e.Message);

            Db.Branch.DeleteFingerPrint(new EntityID<Usuario>(usuario.ID), 2);
            Assert.Null(CommonFacade.GetUsuarioByMinuteae(huella));
        }
    }
}
