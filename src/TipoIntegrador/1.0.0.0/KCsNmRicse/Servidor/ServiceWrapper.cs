/*
 * Builds a WCF client channel for a service contract over net.tcp with security turned off. It
 * also replaces each operation's data contract serializer with one that adds the known types
 * declared on that operation. The static helper takes any contract description, and the in-memory
 * server also applies it to its host endpoint. Both ends then serialize the same set of types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            // The path is the contract's type name without its first character, so a contract
            // named IKNmRicseWCF is reached at /KNmRicseWCF after server and port.
            ChannelFactory<T> fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), "net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name.Substring(1));
            // The behaviors are swapped before CreateChannel, because the channel is built from
            // the contract description as it stands at that moment.
            AgregarTiposConocidos(fabrica.Endpoint.Contract);
            Channel = fabrica.CreateChannel();
        }

        public static void AgregarTiposConocidos(ContractDescription contrato)
        {
            foreach (OperationDescription operacion in contrato.Operations)
            {
                // Removing the default behavior first leaves one serializer behavior per
                // operation.
                operacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operacion.Behaviors.Add(new SerializadorTiposConocidos(operacion));
            }
        }

        class SerializadorTiposConocidos : DataContractSerializerOperationBehavior
        {
            OperationDescription operacion;

            public SerializadorTiposConocidos(OperationDescription operacion) : base(operacion)
            {
                this.operacion = operacion;
            }

            public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
            {
                // The incoming list is copied, so the list WCF passed in is not changed. The
                // operation's known types are then appended without filtering duplicates.
                List<Type> tipos = new List<Type>(knownTypes);
                tipos.AddRange(operacion.KnownTypes);
                return base.CreateSerializer(type, name, ns, tipos);
            }
        }
    }
}
