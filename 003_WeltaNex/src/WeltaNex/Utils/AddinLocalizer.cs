/*
 * Static localization and messaging helper for the add-in. Initialize loads a translator once from
 * a translation folder beside the assembly; until then every lookup returns its key unchanged.
 * GetString and LoadString look up keys of the form Section.Id, and LoadString also fills the %1
 * to %5 placeholders. Localize walks a form's controls and sets their text. MessageBox uses
 * WinForms before the host is initialized and otherwise encodes the request as integer flags for
 * the host's MessageBox, then decodes the reply. ShowError shows exceptions and logs them through
 * LimeInterop.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System;
using Nordalix.Translation;
using DevExpress.XtraPivotGrid.Localization;
using DevExpress.XtraPrinting.Localization;
using WeltaNex;
using DevExpress.XtraCharts.Localization;

namespace WeltaNex.Utils
{
  static class AddinLocalizer
  {
    /// <summary>
    /// Button-set codes fill the low bits of the type word passed to the host MessageBox.
    /// </summary>
    private const int cMessageBoxOk = 0;
    private const int cMessageBoxOkCancel = 1;
    private const int cMessageBoxAbortRetryIgnore = 2;
    private const int cMessageBoxYesNoCancel = 3;
    private const int cMessageBoxYesNo = 4;
    private const int cMessageBoxRetryCancel = 5;

    /// <summary>
    /// The icon code sits in bits 4 to 7; Route uses this mask to tell whether the question icon
    /// was chosen.
    /// </summary>
    private const int cMessageBoxIconMask = 0xF0;
    private const int cMessageBoxIconError = 0x10;
    private const int cMessageBoxIconQuestion = 0x20;
    private const int cMessageBoxIconWarning = 0x30;
    private const int cMessageBoxIconInformation = 0x40;

    /// <summary>
    /// The default button is encoded in bits 8 and 9.
    /// </summary>
    private const int cMessageBoxDefButton1 = 0x0;
    private const int cMessageBoxDefButton2 = 0x100;
    private const int cMessageBoxDefButton3 = 0x200;

    /// <summary>
    /// Result codes from the host MessageBox, mapped back by ToDialogResult.
    /// </summary>
    private const int cIdOk = 1;
    private const int cIdCancel = 2;
    private const int cIdAbort = 3;
    private const int cIdRetry = 4;
    private const int cIdIgnore = 5;
    private const int cIdYes = 6;
    private const int cIdNo = 7;

    /// <summary>
    /// Null until Initialize runs; every lookup checks it and returns the key itself while it is
    /// null.
    /// </summary>
    private static ITranslator _translator;

    public static string GetString(string id, string section)
    {
      // An empty id is returned as is without a lookup; GetString("Caption", "MyForm") looks up
      // MyForm.Caption.
      if (id.Length > 0 && _translator != null)
        return _translator.GetString($"{section}.{id}");

      return id;
    }

    public static void Terminate()
    {
    }

    public static void Initialize(Lime.Application pApplication)
    {
      // The null check means only the first call has any effect, including the choice of locale
      // and the DevExpress localizers.
      if (_translator == null) {
        // If the assembly directory is null, the path becomes the relative folder "translation".
        string languageFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", "translation");

        _translator = new Translator
        {
          BaseDirectory = languageFolder
        };
        // The locale is taken from LimeInterop.Application.
        _translator.Load("WeltaNex", LimeInterop.Application.Locale);

        PivotGridLocalizer.Active = new PivotGridLocalizer();
        PreviewLocalizer.Active = new PrewiewLocalizer();
        ChartLocalizer.Active = new ChartLocalizer();
      }
    }

    /// <summary>
    /// These overloads pad the missing values with empty strings, so unused placeholders are
    /// removed from the text.
    /// </summary>
    public static String LoadString(String sKey)
    {
      return LoadString(sKey, "", "", "", "", "");
    }

    public static String LoadString(String sKey, String p1)
    {
      return LoadString(sKey, p1, "", "", "", "");
    }

    public static String LoadString(String sKey, String p1, String p2)
    {
      return LoadString(sKey, p1, p2, "", "", "");
    }

    public static String LoadString(String sKey, String p1, String p2, String p3)
    {
      return LoadString(sKey, p1, p2, p3, "", "");
    }

    public static String LoadString(String sKey, String p1, String p2, String p3, String p4)
    {
      return LoadString(sKey, p1, p2, p3, p4, "");
    }

    public static String LoadString(String sKey, String p1, String p2, String p3, String p4, String p5)
    {
      String sSection = "";

      if (_translator != null)
      {
        // Addin.Name gives section Addin and id Name. A bare Name looks up .Name. A key with three
        // parts, such as a.b.c, keeps only a and looks up .a.
        String[] aSplit = sKey.Split('.');
        String sId;

        if (aSplit.Length == 2)
        {
          sSection = aSplit[0];
          sId = aSplit[1];
        }
        else
          sId = aSplit[0];

         // If the translator returns null, the full key is used. Then, for example, "Row %1 of %2"
         // with p1 "3" and p2 "10" becomes "Row 3 of 10".
         return (_translator.GetString($"{sSection}.{sId}") ?? sKey).Replace("%1", p1).Replace("%2", p2).Replace("%3", p3).Replace("%4", p4).Replace("%5", p5);
      }
      else
        return sKey;
    }

    public static void Localize(Form pForm)
    {
      String sOwnerTypeName = "";
      String sText = "";

      if (_translator != null)
      {
        sOwnerTypeName = pForm.GetType().Name;

        // The caption key is the form's type name plus .Caption, and all child controls also use
        // the form's type name as their section.
        pForm.Text = GetString("Caption", sOwnerTypeName);

        foreach (Control pControl in pForm.Controls)
        {
          sText = GetString(pControl.Name, sOwnerTypeName);
          // Text is replaced only when the result differs from the composed key, so controls keep
          // their designer text if the translator returns the key itself.
          if (sText != (sOwnerTypeName + "." + pControl.Name)) pControl.Text = sText;

          // Recurses into GroupBox and DevExpress GroupControl children; the overload called here
          // recurses only into nested GroupBox controls.
          if ((pControl is GroupBox || pControl is DevExpress.XtraEditors.GroupControl) && pControl.Controls != null && pControl.Controls.Count > 0)
            Localize(pControl.Controls, sOwnerTypeName);
        }
      }
    }

    public static void Localize(Control.ControlCollection pControls, String sOwnerTypeName)
    {
      String sText = "";

      if (_translator != null)
      {
        foreach (Control pControl in pControls)
        {
          sText = GetString(pControl.Name, sOwnerTypeName);
          if (sText != (sOwnerTypeName + "." + pControl.Name)) pControl.Text = sText;

          if (pControl is GroupBox && pControl.Controls != null && pControl.Controls.Count > 0)
            Localize(pControl.Controls, sOwnerTypeName);
        }
      }
    }

    public static DialogResult MessageBox(String sPrompt)
    {
      // Defaults: OK button, first button as default, Asterisk (information) icon.
      return AddinLocalizer.MessageBox(sPrompt, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk);
    }

    public static DialogResult MessageBox(String sPrompt, MessageBoxButtons nButtons)
    {
      return AddinLocalizer.MessageBox(sPrompt, nButtons, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk);
    }

    public static DialogResult MessageBox(String sPrompt, MessageBoxIcon nIcon)
    {
      return AddinLocalizer.MessageBox(sPrompt, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, nIcon);
    }

    public static DialogResult MessageBox(String sPrompt, MessageBoxButtons nButtons, MessageBoxIcon nIcon)
    {
      return AddinLocalizer.MessageBox(sPrompt, nButtons, MessageBoxDefaultButton.Button1, nIcon);
    }

    public static DialogResult MessageBox(String sPrompt, MessageBoxButtons nButtons, MessageBoxDefaultButton nDefaultButton, MessageBoxIcon nIcon)
    {
      String sHeader = AddinLocalizer.AddinName;

      // Before the host is initialized, a plain WinForms box is shown with the add-in name as
      // caption.
      if (!LimeInterop.Initialized) {
        return System.Windows.Forms.MessageBox.Show(sPrompt, sHeader, nButtons, nIcon, nDefaultButton);
      } else {
        return ToDialogResult(Route(sPrompt, sHeader, ToMessageBoxType(nButtons, nDefaultButton, nIcon)));
      }
    }

    private static String AddinName
    {
      get {
        // Fixed name used while no translator is loaded.
        if (_translator == null)
          return "Jalvedor 2.0";
        return LoadString("Addin.Name");
      }
    }

    private static Int32 Route(String sPrompt, String sHeader, Int32 nType)
    {
      Int32 nRetVal = 0;
      // The host's current cursor is saved, the default cursor is shown during the dialog, and the
      // saved cursor is restored afterwards.
      MousePointerEnum nOriginalMousePointer = LimeInterop.MousePointer;

      LimeInterop.SetDefaultCursor();
      String sText = sPrompt;
      // The host box gets only one text, so for any icon other than question the header is
      // prepended unless the prompt ends with a question mark; "Saved." with the information icon
      // becomes the name, a blank line, then Saved.
      if ((nType & cMessageBoxIconMask) != cMessageBoxIconQuestion)
        if (sPrompt != null && !sPrompt.EndsWith("?", StringComparison.Ordinal)) sText = sHeader + "\r\n\r\n" + sPrompt;
      nRetVal = LimeInterop.Application.MessageBox(sText, nType, (Object) null, (Object) null,(Object) null,(Object) null,(Object) null);
      LimeInterop.MousePointer = nOriginalMousePointer;

      return nRetVal;
    }

    /// <summary>
    /// The three codes are ORed into one word; YesNo with Question and Button2 gives 4 | 0x20 |
    /// 0x100 = 0x124.
    /// </summary>
    private static Int32 ToMessageBoxType(MessageBoxButtons nButtons, MessageBoxDefaultButton nDefaultButton, MessageBoxIcon nIcon)
    {
      Int32 nRetVal = 0;

      switch (nButtons) {
        case MessageBoxButtons.OKCancel:
          nRetVal |= AddinLocalizer.cMessageBoxOkCancel;
          break;
        
        case MessageBoxButtons.AbortRetryIgnore:
          nRetVal |= AddinLocalizer.cMessageBoxAbortRetryIgnore;
          break;

        case MessageBoxButtons.YesNoCancel:
          nRetVal |= AddinLocalizer.cMessageBoxYesNoCancel;
          break;

        case MessageBoxButtons.YesNo:
          nRetVal |= AddinLocalizer.cMessageBoxYesNo;
          break;

        case MessageBoxButtons.RetryCancel:
          nRetVal |= AddinLocalizer.cMessageBoxRetryCancel;
          break;
        
        default:
          nRetVal |= AddinLocalizer.cMessageBoxOk;
          break;
      }

      // Error, Warning and Information share values with Hand, Exclamation and Asterisk, so they
      // match too; None adds no icon bits.
      switch (nIcon) {
        case MessageBoxIcon.Hand:
          nRetVal |= AddinLocalizer.cMessageBoxIconError;
          break;

        case MessageBoxIcon.Question:
          nRetVal |= AddinLocalizer.cMessageBoxIconQuestion;
          break;

        case MessageBoxIcon.Exclamation:
          nRetVal |= AddinLocalizer.cMessageBoxIconWarning;
          break;

        case MessageBoxIcon.Asterisk:
          nRetVal |= AddinLocalizer.cMessageBoxIconInformation;
          break;
      }

      switch (nDefaultButton) {
        case MessageBoxDefaultButton.Button2:
          nRetVal |= AddinLocalizer.cMessageBoxDefButton2;
          break;

        case MessageBoxDefaultButton.Button3:
          nRetVal |= AddinLocalizer.cMessageBoxDefButton3;
          break;
        
        default:
          nRetVal |= AddinLocalizer.cMessageBoxDefButton1;
          break;
      }

      return nRetVal;
    }

    private static DialogResult ToDialogResult(Int32 nResult)
    {
      switch (nResult) {
        case cIdOk:
          return DialogResult.OK;

        case cIdCancel:
          return DialogResult.Cancel;
        
        case cIdAbort:
          return DialogResult.Abort;

        case cIdRetry:
          return DialogResult.Retry;

        case cIdIgnore:
          return DialogResult.Ignore;

        case cIdYes:
          return DialogResult.Yes;
        
        case cIdNo:
          return DialogResult.No;
        
        // Any code other than 1 to 7 maps to None.
        default:
          return DialogResult.None;
      }
    }

    /// <summary>
    /// An InfoException is shown as information and written to the info log. Any other exception is
    /// written to the error log with its stack trace and shown as a warning. Without a translator
    /// only the warning box appears. Anything thrown during this is caught and passed to
    /// DebugPrint.
    /// </summary>
    public static void ShowError(Exception pError)
    {
      InfoException pInfoError = null;
      String sVersion = "";
      String sMessage = "";
      String sTargetObject = "";

      try {
        LimeInterop.SetDefaultCursor();

        sVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

        if (_translator != null)
        {
          if (pError.TargetSite.DeclaringType != null)
            sTargetObject = String.Format("{0}.{1}. Version={2}", pError.TargetSite.DeclaringType.Name, pError.TargetSite.Name, sVersion);
          else
            sTargetObject = String.Format("{0}. Version={1}", pError.TargetSite.Name, sVersion);

          pInfoError = pError as InfoException;
          if (pInfoError != null)
          {
            // An InfoException with an empty message is neither shown nor logged.
            if (pInfoError.Message != String.Empty && pInfoError.Message.Length > 0)
            {
              MessageBox(pInfoError.Message, MessageBoxIcon.Asterisk);
              if (pInfoError.MessageEnUs.Length > 0)
                LimeInterop.AddInfoLog(sTargetObject, pInfoError.MessageEnUs);
              else
                LimeInterop.AddInfoLog(sTargetObject, pInfoError.Message);
            }
          }
          else
          {
            // The log prefers the MessageEnUs text, while the dialog always shows Message.
            if (pError is AddinException && (pError as AddinException).MessageEnUs.Length > 0)
              sMessage = String.Format("{0}\n\n{1}", (pError as AddinException).MessageEnUs, pError.StackTrace);
            else
              sMessage = String.Format("{0}\n\n{1}", pError.Message, pError.StackTrace);
            LimeInterop.AddErrorLog(sTargetObject, sMessage);
            MessageBox(pError.Message, MessageBoxIcon.Exclamation);
          }
        }
        else
        {
          MessageBox(pError.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
      } catch (Exception ex)  {
        Jalvedor.DebugPrint(ex);
      }
    }

    public static void SaveDevExpStrings()
    {
    }

    public static void AddDevExpString(string key, string text)
    {
    }
  }
}
