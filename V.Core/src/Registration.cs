/*
 * Handles registration when VCLinfo is not valid by showing RegisterForm. If the user answers No,
 * it opens a mail to the address from the language table with the name and key filled in, then
 * returns VCLinfo.valid. Errors are logged and yield false.
 */
using System;
using V.Lang;
using V.Forms;
using System.Windows.Forms;

namespace V.Core
{
  public class Registration
  {
    public Registration()
    {
    }

    public bool Show(IntPtr hWnd)
    {
      try
      {
        if (! VCLinfo.valid)
        {
          RegisterForm dlg = new RegisterForm();
          if (dlg.ShowDialog() == DialogResult.No)
          {
            shell.Mail.Send(hWnd, Language.languageGlobal.GetExpresion("reg_mail", "unknown"), "Virtual CRASH 1.0 - registration", string.Format(Language.languageGlobal.GetFormat("reg_user", "name: {0}\naddress: \ne-mail: \ntel.: \n\nkey: {1}"), new string[] { VCLinfo.name, VCLinfo.key }));
          }
          return VCLinfo.valid;
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      return false;
    }
  }
}
