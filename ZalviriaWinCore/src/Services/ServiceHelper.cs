/*
 * Opens a one-shot WCF client over BasicHttp for a contract type T, runs caller code against it
 * and tears it down. Call builds a streamed binding with size quotas at their maximum and a
 * channel factory that also lifts the serializer's object-graph limit. It then opens a channel and
 * hands it to the action, closing it on success or aborting it before rethrowing; the channel and
 * factory are released either way.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace Zalviria.Win.Core.Services
{
    public static class ServiceHelper<T>
    {
        /// <summary>
        /// Equals int.MaxValue, used for every reader quota and the object-graph item limit.
        /// </summary>
        private const int CONTENT_SIZE = 2147483647;

        /// <summary>
        /// Open and close wait one minute each; only the send timeout follows the argument, in
        /// minutes, so the default of 10 gives ten minutes.
        /// </summary>
        private static BasicHttpBinding CreateBasicHttpBinding(byte timeout)
        {
            return new BasicHttpBinding()
            {
                OpenTimeout = TimeSpan.FromMinutes(1),
                CloseTimeout = TimeSpan.FromMinutes(1),
                SendTimeout = TimeSpan.FromMinutes(timeout),
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxDepth = 128,
                    MaxArrayLength = CONTENT_SIZE,
                    MaxBytesPerRead = CONTENT_SIZE,
                    MaxNameTableCharCount = CONTENT_SIZE,
                    MaxStringContentLength = CONTENT_SIZE,
                },
                TransferMode = TransferMode.Streamed
            };
        }

        private static ChannelFactory<T1> CreateChannelFactory<T1>(Binding binding, string serviceUrl)
        {
            ChannelFactory<T1> cf = null;

            cf = new ChannelFactory<T1>(binding, serviceUrl);

            // Each operation's DataContractSerializer behaviour gets its item limit raised;
            // operations without that behaviour keep their defaults.
            foreach (OperationDescription op in cf.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = CONTENT_SIZE;
                }
            }

            return cf;
        }

        /// <summary>
        /// Call.
        /// </summary>
        public static void Call(Action<T> actionCode, string serviceUrl, byte timeout = 10)
        {
            ChannelFactory<T> cf = null;
            IClientChannel proxy = null;

            try
            {
                BasicHttpBinding binding = ServiceHelper<T>.CreateBasicHttpBinding(timeout);
                cf = ServiceHelper<T>.CreateChannelFactory<T>(binding, serviceUrl);
                // The channel implements both T and IClientChannel, which lets the same object be
                // opened here and passed to the action as T.
                proxy = (IClientChannel)cf.CreateChannel();
                proxy.OperationTimeout = TimeSpan.FromMinutes(timeout);
                proxy.Open();

                actionCode((T)proxy);

                // Close runs only when the action returns normally; every catch below aborts
                // instead, ending the channel without a graceful exchange, and then rethrows the
                // original exception unchanged.
                proxy.Close();
            }
            catch (FaultException)
            {
                if (proxy != null)
                {
                    proxy.Abort();
                }

                throw;
            }
            catch (CommunicationException)
            {
                if (proxy != null)
                {
                    proxy.Abort();
                }

                throw;
            }
            catch (TimeoutException)
            {
                if (proxy != null)
                {
                    proxy.Abort();
                }

                throw;
            }
            catch (Exception)
            {
                if (proxy != null)
                {
                    proxy.Abort();
                }

                throw;
            }
            finally
            {
                // Runs after either Close or Abort, so the channel is disposed and the factory
                // closed whether or not the call succeeded.
                if (proxy != null)
                {
                    proxy.Dispose();
                }

                if (cf != null)
                {
                    cf.Close();
                }
            }
        }
    }
}
