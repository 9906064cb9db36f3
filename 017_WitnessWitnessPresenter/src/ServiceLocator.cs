/*
 * Keeps one shared locator, which registers a TCP remoting channel on first use and hands out
 * cached proxies to the server's services. Each proxy is built from urlFormat, the server name in
 * Settings.Current and an endpoint name. Each proxy is also hooked to a prompt that lets the user
 * retry or cancel a call when the server can't be reached. TestConnectivity checks any named
 * server without caching or hooking its proxy.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using Galrovel.Common.Remoting;

using Witness.Common;

namespace Witness.WitnessPresenter
{
    class ServiceLocator
    {
        /// <summary>
        /// The port is fixed at 4001; the first placeholder takes the server name and the second
        /// the endpoint name, such as LogService.rem.
        /// </summary>
        const string urlFormat = "tcp://{0}:4001/{1}";
        private static ServiceLocator locator;
        private IRadiosService radiosService;
        private IUserManagementService userManagementService;
        private IRemoteScheduleProviderFactory remoteScheduleProviderFactory;
        private IAutoExportService autoExportService;
        private IBackupService backupService;
        private ILogService logService;

        private ServiceLocator()
        {
        }
        /// <summary>
        /// Registers the channel before creating the instance, so the registration happens only on
        /// the first read.
        /// </summary>
        internal static ServiceLocator Locator
        {
            get
            {
                if (locator == null)
                {
                    InitializaRemoting();
                    locator = new ServiceLocator();
                }

                return locator;
            }
        }

        /// <summary>
        /// Builds a client TCP channel whose sink chain runs the proxy-manager sink before binary
        /// formatting, then registers it for the whole process with ensureSecurity set to false.
        /// </summary>
        private static void InitializaRemoting()
        {
            IDictionary props = new Hashtable();
            IClientChannelSinkProvider sinkProvider = new ProxyManagerClientFormatterSinkProvider(props, null);
            sinkProvider.Next = new BinaryClientFormatterSinkProvider();

            IChannel proxyChannel = new TcpChannel(props, sinkProvider, null);

            ChannelServices.RegisterChannel(proxyChannel, false);
        }
        /// <summary>
        /// Each service property creates its proxy on first read and reuses it afterwards; the
        /// server name is read from Settings.Current at that moment, so proxies already created
        /// keep their server.
        /// </summary>
        internal IRadiosService RadiosService
        {
            get
            {
                if (radiosService == null)
                {
                    radiosService = GetService<IRadiosService>("RadiosService.rem");
                }
                return radiosService;
            }
        }
        internal ILogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = GetService<ILogService>("LogService.rem");
                }
                return logService;
            }
        }
        internal IUserManagementService UserManagementService
        {
            get
            {
                if (userManagementService == null)
                {
                    userManagementService = GetService<IUserManagementService>("UserManagerService.rem");
                }

                return userManagementService;
            }
        }
        internal IRemoteScheduleProviderFactory RemoteScheduleProviderFactory
        {
            get
            {
                if (remoteScheduleProviderFactory == null)
                {
                    remoteScheduleProviderFactory = GetService<IRemoteScheduleProviderFactory>("RemoteScheduleProviderFactory.rem");
                }
                return remoteScheduleProviderFactory;
            }
        }

        internal IAutoExportService AutoExportService
        {
            get
            {
                if (autoExportService == null)
                {
                    autoExportService = GetService<IAutoExportService>("AutoExportService.rem");
                }

                return autoExportService;
            }
        }
        internal IBackupService BackupService
        {
            get
            {
                if (backupService == null)
                {
                    backupService = GetService<IBackupService>("BackupService.rem");
                }

                return backupService;
            }
        }
        /// <summary>
        /// Builds an uncached, unhooked proxy to the named server and calls GetAllRadios; any
        /// exception at all yields false.
        /// </summary>
        internal bool TestConnectivity(string serverName)
        {
            try
            {
                IRadiosService radioService = ActivatorHelper.GetService<IRadiosService>(urlFormat, serverName, "RadiosService.rem");
                radioService.GetAllRadios();

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Always targets Settings.Current.ServerName and hooks the disconnect prompt before
        /// returning the proxy.
        /// </summary>
        private T GetService<T>(string serviceName)
        {
            T proxy = ActivatorHelper.GetService<T>(urlFormat, Settings.Current.ServerName, serviceName);

            ManageServiceForDisconnects(proxy);

            return proxy;
        }
        /// <summary>
        /// The object must be castable to RemoteCallEvents, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        internal void ManageServiceForDisconnects(object service)
        {
            RemoteCallEvents serviceEvents = (RemoteCallEvents)service;
            serviceEvents.ServerUnavailable += new EventHandler<MethodCallFailureEventArgs>(rce_ServerUnavailable);
        }

        /// <summary>
        /// Shows a retry/cancel warning box: Cancel cancels the call and any other choice retries
        /// it. DoEvents then lets pending window messages run before the call proceeds.
        /// </summary>
        private void rce_ServerUnavailable(object sender, MethodCallFailureEventArgs e)
        {
            if (ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(global::MultiLang.ml.ml_string(280,"عمليات درخواستي به دليل عدم دسترسي به سرور امكانپذير نمي باشد."), global::MultiLang.ml.ml_string(281,"عدم دسترسي به سرور"),
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
            {
                e.ActionToTake = ServerUnavailableAction.CancelCall;
            }
            else
            {
                e.ActionToTake = ServerUnavailableAction.RetryCall;
            }
            Application.DoEvents();
        }
    }
}
