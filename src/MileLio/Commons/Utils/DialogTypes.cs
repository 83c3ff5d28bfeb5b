namespace MileLio.Commons.Utils
{
    /// <summary>Tipo de mensaje de <see cref="MessageOK"/>: elige título e ícono.</summary>
    public enum MessageOKType
    {
        INFORMATION,
        ERROR,
        CRITICAL_ERROR
    }

    /// <summary>Botones de <see cref="MessageConfirmation"/>.</summary>
    public enum MessageConfirmationType
    {
        YES_NO,
        YES_NO_CANCEL
    }

    /// <summary>Botón con que se cerró <see cref="MessageConfirmation"/>.</summary>
    public enum MessageConfirmationResult
    {
        YES,
        NO,
        CANCEL
    }

    /// <summary>Alineación de una <see cref="RawPrintLine"/>.</summary>
    public enum PrintAlignment
    {
        IZQUIERDA
    }

    /// <summary>Peso de la letra de una <see cref="RawPrintLine"/>.</summary>
    public enum FontWeigth
    {
        NORMAL
    }
}
