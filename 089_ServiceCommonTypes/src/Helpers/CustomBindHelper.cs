/*
 * Adapts WCF bindings and client endpoints. BuildCustomBinding copies a binding's elements into a
 * new CustomBinding, putting a GZipMessageEncodingBindingElement in place of each message encoder.
 * ConfigureClientEndpoint sets MaxItemsInObjectGraph to int.MaxValue on each operation's existing
 * DataContractSerializerOperationBehavior. The two methods share no state and can be called in
 * either order.
 */
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;

namespace ServiceCommonTypes.Helpers
{
    public class CustomBindHelper
    {
        public static CustomBinding BuildCustomBinding(Binding binding)
        {
            BindingElementCollection elements = binding.CreateBindingElements();
            BindingElementCollection bec = new BindingElementCollection();
            foreach (var be in elements)
            {
                if (be is MessageEncodingBindingElement)
                {
                    // Added instead of the original encoder, which is not added below, so gzip
                    // takes the encoder's place in the stack.
                    bec.Add(new Encoders.GZipMessageEncodingBindingElement());
                    continue;
                }
                // Every element that is not an encoder keeps its position relative to the others.
                bec.Add(be);
            }
            return new CustomBinding(bec);
        }

        public static void ConfigureClientEndpoint(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription od in endpoint.Contract.Operations)
            {
                // Operations that lack this behavior are skipped, and no behavior is added for
                // them.
                DataContractSerializerOperationBehavior dcsob = od.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dcsob != null)    // already exists, so change the MaxItemsInGraph
                    dcsob.MaxItemsInObjectGraph = int.MaxValue;
            }
        }
    }
}
