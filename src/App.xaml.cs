using System;
using System.Windows;
using System.Windows.Controls;
using MindFusion.Diagramming.Silverlight;
using System.Windows.Browser;

namespace ApiTesterSL4
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender,
            ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the 
            //    exception using the browser's exception mechanism. On IE this will 
            //    display it a yellow alert icon in the status bar and Firefox will 
            //    display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // This will allow the application to continue running after an
                //    exception has been thrown but not handled. 
                e.Handled = true;

                Deployment.Current.Dispatcher.BeginInvoke(() => ReportErrorToDOM(e));
            }
        }

        /// <summary>
        /// Runs through the dispatcher after the handler has returned, and reports the error by
        /// throwing it as a browser script error.
        /// </summary>
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Escapes backslashes and turns double quotes into single quotes so that the
                // message cannot end the script string literal early. All line-break forms become
                // \n escapes, because a raw newline inside a script string literal is a syntax
                // error.
                errorMsg = errorMsg.Replace(@"\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                // Fails when the HTML bridge is disabled. The empty catch drops that failure, so
                // the error is never reported.
                System.Windows.Browser.HtmlPage.Window.Eval(
                    "throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");

            }
            catch (Exception)
            {
            }
        }
    }
}
