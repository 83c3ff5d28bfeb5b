/*
 * Validates tax and identity numbers in three steps: Digitos cleans the input, the Validar method
 * checks the length (and, for RUT, some digit ranges), and then a computed check digit is compared
 * with the last digit. CUIT and RUT share the modulo 11 weighting in Verificador. The cédula uses
 * a modulo 10 rule written inline. Each failure returns a message that quotes the input exactly as
 * it was given.
 */
using System.Linq;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Check digits of tax and identity numbers: Argentine CUIT, Uruguayan RUT and cédula (CI).
    /// Spaces, dots and dashes are ignored.
    /// </summary>
    public static class NumRegImpositivoUtils
    {
        public static NumRegImpositivoResult ValidarCUIT(string cuit)
        {
            string n = Digitos(cuit);
            // Null here means either a null input or a character that is not a digit, space, dash
            // or dot; the length test also guards the n[10] read.
            if (n == null || n.Length != 11)
                return Error(string.Format("El CUIT '{0}' debe tener 11 dígitos.", cuit));
            int dv = Verificador(n, new[] { 5, 4, 3, 2, 7, 6, 5, 4, 3, 2 });
            if (dv != n[10] - '0')
                return Error(string.Format("El CUIT '{0}' no es válido (dígito verificador).", cuit));
            return Ok();
        }

        public static NumRegImpositivoResult ValidarRUT(string rut)
        {
            string n = Digitos(rut);
            if (n == null || n.Length != 12)
                return Error(string.Format("El RUT '{0}' debe tener 12 dígitos.", rut));
            int inicio = int.Parse(n.Substring(0, 2));
            // The first two digits must be 01 to 21, the six after them must not all be zero, and
            // the ninth and tenth must be exactly 00.
            if (inicio < 1 || inicio > 21 || n.Substring(2, 6) == "000000" || n.Substring(8, 2) != "00")
                return Error(string.Format("El RUT '{0}' no es válido.", rut));
            int dv = Verificador(n, new[] { 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
            if (dv != n[11] - '0')
                return Error(string.Format("El RUT '{0}' no es válido (dígito verificador).", rut));
            return Ok();
        }

        public static NumRegImpositivoResult ValidarCI(string ci)
        {
            string n = Digitos(ci);
            if (n == null || n.Length < 7 || n.Length > 8)
                return Error(string.Format("La cédula '{0}' debe tener 7 u 8 dígitos.", ci));
            // A 7-digit number gains a leading zero, so its last digit stays the check digit:
            // 1234567 becomes 01234567, weighing 0123456 against 7.
            n = n.PadLeft(8, '0');
            int[] pesos = { 2, 9, 8, 7, 6, 3, 4 };
            int suma = pesos.Select((p, i) => p * (n[i] - '0')).Sum();
            // The check digit tops the weighted sum up to a multiple of ten: a sum of 123 needs 7,
            // and a sum of 120 gives 10, which the outer % 10 turns into 0.
            if ((10 - suma % 10) % 10 != n[7] - '0')
                return Error(string.Format("La cédula '{0}' no es válida (dígito verificador).", ci));
            return Ok();
        }

        /// <summary>Modulo 11 check digit of the first weights.Length digits; -1 when it would be 10.</summary>
        private static int Verificador(string n, int[] pesos)
        {
            int suma = pesos.Select((p, i) => p * (n[i] - '0')).Sum();
            // A sum of 148 leaves 5, giving 6, and a remainder of 0 gives 0. The -1 returned for a
            // remainder of 1 matches no digit, so that number always fails.
            int dv = 11 - suma % 11;
            return dv == 11 ? 0 : dv == 10 ? -1 : dv;
        }

        private static string Digitos(string valor)
        {
            if (valor == null)
                return null;
            string n = new string(valor.Where(c => c != ' ' && c != '-' && c != '.').ToArray());
            return n.All(char.IsDigit) ? n : null;
        }

        private static NumRegImpositivoResult Ok()
        {
            return new NumRegImpositivoResult { IsValid = true };
        }

        private static NumRegImpositivoResult Error(string message)
        {
            return new NumRegImpositivoResult { IsValid = false, Message = message };
        }
    }
}
