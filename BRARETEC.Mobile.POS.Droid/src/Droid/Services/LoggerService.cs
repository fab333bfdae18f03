/*
 * Appends timestamped lines to a text file in an ATR folder on external storage. Messages less
 * severe than the level given at construction are dropped. Each write opens the file in append
 * mode, writes and closes it, so no handle is held between calls. Exceptions while preparing the
 * path or writing are caught and discarded.
 */
namespace BRARETEC.Mobile.POS.Droid.Services
{
  using System;
  using System.IO;
  using Mobile.POS.Services.Contracts;
  using Environment = Android.OS.Environment;
  using File = Java.IO.File;

  public class LoggerService : ILoggerService
  {
    #region Fields

    private readonly string m_logFilePath;
    private readonly LogLevel m_logLevel;

    #endregion

    #region Constructors and Destructors

    public LoggerService(LogLevel logLevel)
    {
      // Fixed for the life of the instance; every write method compares against it.
      m_logLevel = logLevel;

      try
      {
        //Setup the folder
        var folder = new File(
          Environment.ExternalStorageDirectory.AbsolutePath + "/ATR");
        // Mkdirs creates any missing parent folders. If anything here throws, m_logFilePath stays
        // null, and every later write fails inside its own catch without output.
        folder.Mkdirs();

        var file = new File(folder, "BRARETECMobilePOS.txt");
        m_logFilePath = file.Path;
      }
      catch (Exception)
      {
      }
    }

    #endregion

    #region Implemented Interfaces

    #region ILoggerService

    public void WriteError(string format, params object[] parameters)
    {
      // A message passes when its level's numeric value is at most the configured level's value.
      // The same comparison is repeated in each write method.
      if ((int)(LogLevel.Error) > (int)m_logLevel)
      {
        return;
      }

      InternalWrite("ERROR", format, parameters);
    }

    public void WriteWarning(string format, params object[] parameters)
    {
      if ((int)(LogLevel.Warning) > (int)m_logLevel)
      {
        return;
      }

      InternalWrite("WARNING", format, parameters);
    }

    public void WriteInformation(string format, params object[] parameters)
    {
      if ((int)(LogLevel.Information) > (int)m_logLevel)
      {
        return;
      }

      InternalWrite("INFORMATION", format, parameters);
    }

    public void WriteDebug(string format, params object[] parameters)
    {
      if ((int)(LogLevel.Debug) > (int)m_logLevel)
      {
        return;
      }

      InternalWrite("DEBUG", format, parameters);
    }

    #endregion

    #endregion

    #region Methods

    public void WriteError(Exception e, string strMessage, params object[] args)
    {
      if ((int)(LogLevel.Error) > (int)m_logLevel)
      {
        return;
      }

      try
      {
        using (var wLogger = new StreamWriter(m_logFilePath, true))
        {
          // AutoFlush together with the using block makes sure the text reaches the file before
          // the writer closes.
          wLogger.AutoFlush = true;
          wLogger.WriteLine(
            "-----------------------------------------------------------------------------------------");
          wLogger.WriteLine(FormatLog("ERROR:", strMessage, args));
          wLogger.WriteLine("EXCEPTION TYPE: {0}", e.GetType().ToString());
          wLogger.WriteLine("EXCEPTION MESSAGE: {0}", e.Message);
          wLogger.WriteLine("STACK TRACE: {0}", e.StackTrace);
          wLogger.WriteLine(
            "-----------------------------------------------------------------------------------------");
        }

        // Recursion writes one block for each exception in the inner chain, all with the same
        // message. Each inner block reopens the file after the outer block is closed.
        if (e.InnerException != null)
        {
          WriteError(e.InnerException, strMessage, args);
        }
      }
      catch (Exception)
      {
        //Cannot write log file. (Just ignore for now)
      }
    }

    private void InternalWrite(string prefix, string format, params object[] parameters)
    {
      try
      {
        using (var wLogger = new StreamWriter(m_logFilePath, true))
        {
          wLogger.AutoFlush = true;
          wLogger.WriteLine(FormatLog(prefix, format, parameters));
        }
      }
      catch (Exception)
      {
        //Cannot write log file. (Just ignore for now)
      }
    }

    private string FormatLog(string prefix, string strFormat, params object[] args)
    {
      // Gives lines shaped like "<local timestamp> - WARNING - text". The caller's format is
      // applied to its args here, so a mismatched placeholder throws FormatException, which the
      // callers' catch blocks swallow.
      return string.Format("{0} - {1} - {2}", DateTime.Now.ToString("yyyy/MM/ddTHH:mm:ss.fff"), prefix,
        string.Format(strFormat, args));
    }

    #endregion
  }
}
