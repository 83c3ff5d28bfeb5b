/*
 * Shows an error window with an exception text and its ErrorID, and reports the error to support
 * by mail. Its buttons close the window with DialogResult true (CloseApp_Click) or false
 * (Continue_Click), copy the text, or open a comments area whose send button mails the comments
 * together with the text. The MailSent flag ties these together. CloseApp_Click and OnClosing send
 * an automatic report only while MailSent is false and ApplicationHelper.EsPCDesarrollo() returns
 * false, so once any send succeeds the automatic sends are skipped.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using MileLio.Common.Utils;

namespace MileLio.Commons.Utils
{
  /// <summary>
  /// Lógica de interacción para ExceptionMessageBox.xaml
  /// </summary>
  public partial class ExceptionMessageBox
  {
    public string Message { get; set; }
    public string ErrorID { get; set; }

    /// <summary>
    /// Set true only after MailUtils.SendMailToSupport returns without throwing, and reset to false
    /// when it throws.
    /// </summary>
    private Boolean MailSent = false;
    private bool CanCloseJustCasoUso { get; set; }
    /// <summary>
    /// Set true in CloseApp_Click only when the constructor flag was true and the current process
    /// reports Responding.
    /// </summary>
    public bool CloseJustCasoUso { get; private set; }

    /// <summary>
    /// Because this is const true, the guard in Continue_Click never returns early, so that button
    /// always closes the window.
    /// </summary>
    const bool showContinuarOnProd = true;
    public ExceptionMessageBox(string message, string errorID, Boolean canCloseJustCasoUso, Boolean showContainer = true, String title = null)
    {
      // Message and ErrorID are plain auto-properties, so they are assigned before DataContext is
      // set and the bindings read their final values.
      this.Message = message;
      this.ErrorID = errorID;
      this.CanCloseJustCasoUso = canCloseJustCasoUso;
      InitializeComponent();
      this.DataContext = this;
      TxtComentarios.Text = "";
      // A null, empty or blank title falls back to ERROR.
      if (StringUtils.IsNullOrWhiteSpace(title))
        title = "ERROR";
      Title = title;
      // Collapsing Container is also what lets Escape close the window in Window_PreviewKeyDown.
      Container.Visibility = showContainer ? Visibility.Visible : Visibility.Collapsed;
      BtnContinue.Visibility = Visibility.Visible;
    }

    private void CloseApp_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // The report is sent synchronously (async false) before closing. If it succeeds, MailSent
        // makes OnClosing skip its send. If it fails, OnClosing tries again asynchronously.
        if (!MailSent && !ApplicationHelper.EsPCDesarrollo())
          SendMail(false, false);
        try
        {
          if (this.CanCloseJustCasoUso && System.Diagnostics.Process.GetCurrentProcess().Responding)
          {
            this.CloseJustCasoUso = true;
          }
          // DialogResult can only be set on a window opened with ShowDialog; the empty catch
          // swallows that error and finally still closes.
          DialogResult = true;
        }
        catch { }
        finally
        {
          Close();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(ex, this);
      }
    }
    private void Continue_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // Outside development or testing machines this button does nothing unless showContinuarOnProd is set.
        if (!showContinuarOnProd && !ApplicationHelper.EsPCDesarrolloOTesting())
          return;
        try
        {
          DialogResult = false;
        }
        catch { }
        finally
        {
          Close();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(ex, this);
      }                
    }

    private void Copy_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // SetText throws on a null Message or a busy clipboard, and either case shows a message
        // instead of propagating.
        Clipboard.SetText(this.Message);
      }
      catch (Exception)
      {
        MessageHandler.ShowErrorMessage(this, "Error al copiar el texto al portapapeles.");
      }
    }

    private void SendMail_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // This only reveals the comments area; SendMailReal_Click does the actual send.
        this.ComentariosExpander.IsExpanded = true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(ex, this);
      }
    }

    private void SendMailReal_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        this.SendMail(true);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(ex, this);
      }
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      // Runs on every close path, including Continue_Click and Escape, as the last point where an
      // automatic report is sent.
      if (!MailSent && !ApplicationHelper.EsPCDesarrollo())
        SendMail(false, true);
      base.OnClosing(e);
    }

    public void SendMail(Boolean sentByUser, Boolean async = true)
    {
      using (WaitCursorHelper waith = new WaitCursorHelper(this))
      {
        // Example: ErrorID 42 gives the origin ExRep 42.
        String origen = "ExRep " + this.ErrorID;
        StringBuilder sbMensaje = new StringBuilder();

        // The comments come first in the body and are included only in a manual send; automatic
        // reports carry just Message.
        if (sentByUser)
          sbMensaje.AppendLine(this.TxtComentarios.Text);

        sbMensaje.AppendLine(this.Message);

        var prevMouse = Mouse.OverrideCursor;

        Mouse.OverrideCursor = Cursors.Wait;
        try
        {
          MailUtils.SendMailToSupport(sbMensaje.ToString(), origen, async);
          if (sentByUser)
          {
            // The cursor is restored before the information box so the box does not appear under
            // the wait cursor; finally restores it again.
            Mouse.OverrideCursor = prevMouse;
            MessageHandler.ShowInformationMessage(this, "El correo con el detalle del error ha sido enviado a soporte.\nGracias.", waith);
          }
          MailSent = true;

        }
        catch (Exception ex)
        {
          // Automatic sends fail silently; only a manual send shows the error to the user.
          this.MailSent = false;
          if (sentByUser)
          {
            Mouse.OverrideCursor = prevMouse;
            MessageHandler.ShowErrorMessage(this, "Error al enviar el correo: \n" + ex.Message, waith);
          }
        }
        finally
        {
          Mouse.OverrideCursor = prevMouse;
        }
      }
    }

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        if (e.Key == Key.Escape && this.Container.Visibility == Visibility.Collapsed)
          this.Close();
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(ex, this);
      }
    }
  }
}
