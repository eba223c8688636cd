using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Tag;
using ProtoBuf;
using ServiceCommonTypes.Tags;

namespace GrpcService.Services
{
    /// <summary>
    /// Manage Tags
    /// </summary>
    public partial class TagsService : Tags.TagsBase
    {
        /// <summary>
        /// Función para cambiar una propiedad a un Tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<ChangeTagPropertyReply> ChangeTagProperty(ChangeTagPropertyRequest request, Grpc.Core.ServerCallContext context)
        {
            try
            {
                // Realizamos la función
                TagManager.ChangeTagProperty(request.PropertyName, request.Value);
            }
            catch
            {               
                throw;
            }

            // Retornamos la respuesta
            return Task.FromResult(new ChangeTagPropertyReply());
        }

        /// <summary>
        /// Función para cambiar las propiedades de un tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<ChangeTagPropertyExReply> ChangeTagPropertyEx(ChangeTagPropertyExRequest request, Grpc.Core.ServerCallContext context)
        {
            try
            {
                // Convertimos el diccionario de datos
                var dicTagProperties = ConvertProtobuf.ConvertToDicStringObject(request.Properties);

                // Realizamos la función
                TagManager.ChangeTagProperty(dicTagProperties);
            }
            catch 
            {
                throw;
            }

            // Retornamos la respuesta
            return Task.FromResult(new ChangeTagPropertyExReply());
        }

        /// <summary>
        /// Función para obtener los datos de un TAG
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<GetTagValuesReply> GetTagValues(GetTagValuesRequest request, Grpc.Core.ServerCallContext context)
        {
            // Creamos la respuesta
            var reply = new GetTagValuesReply()
            {
                Values = { TagManager.GetTagValues(request.TagName, request.Members) }
            };

            // Retornamos la respuesta
            return Task.FromResult(reply);
        }

        /// <summary>
        /// Función para cambiar una propiedad a un conjunto de tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<SetValuesToTagPropertiesReply> SetValuesToTagProperties(SetValuesToTagPropertiesRequest request, Grpc.Core.ServerCallContext context)
        {
            // Establecemos los valores de las propiedades
            TagManager.SetValueToTagProperties(request.VectorName, request.Index, ConvertProtobuf.ConvertToDicStringObject(request.Properties));

            // Retornamos la respuesta
            return Task.FromResult(new SetValuesToTagPropertiesReply());
        }

        /// <summary>
        /// Función para inicializar la lectura de las properties de un conjunto de tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<InitializeGetPropertiesFromTagsReply> InitializeGetPropertiesFromTags(InitializeGetPropertiesFromTagsRequest request, Grpc.Core.ServerCallContext context)
        {
            // Obtenemos el Id
            var id = GenerateRequestId();
            try
            {
                // Recuperamos los datos
                MemoryStream ms = new MemoryStream();
                var data = BuildChangedItems(request.TagNames.ToArray());

                // Serializamos el objeto
                Serializer.Serialize(ms, data);
                ms.Seek(0, SeekOrigin.Begin);

                // Almacenamos los datos
                pendingStreams.Add(id, ms);

                // Liberamos memoria
                if (data != null)
                {
                    for (var i = 0; i < data.Length; i++)
                        if (data[i] != null)
                        {
                            data[i].Dispose();
                            data[i] = null;
                        }

                    data = null;
                }
            }
            catch
            {
                id = -1;
            }

            // Retornamos la repsuesta
            return Task.FromResult(new InitializeGetPropertiesFromTagsReply()
            {
                Id = id
            });
        }

        /// <summary>
        /// Función para inicializar la lectura de las properties de un conjunto de tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<InitializeGetPropertyFromTagsReply> InitializeGetPropertyFromTags(InitializeGetPropertyFromTagsRequest request, Grpc.Core.ServerCallContext context)
        {
            // Obtenemos el Id
            var id = GenerateRequestId();
            try
            {
                // Recuperamos los datos
                MemoryStream ms = new MemoryStream();
                var props = request.Properties.ToByteArray();
                var data = GetPropertyFromTags(request.TagNames.ToArray(), props);

                // Serializamos el objeto
                Serializer.Serialize(ms, data);
                ms.Seek(0, SeekOrigin.Begin);

                // Almacenamos los datos
                pendingStreams.Add(id, ms);

                // Liberamos memoria
                if(data != null)
                {
                    for (var i = 0; i < data.Length; i++)
                        if (data[i] != null)
                        {
                            data[i].Dispose();
                            data[i] = null;
                        }

                    data = null;
                }
            }
            catch
            {
                id = -1;
            }

            // Retornamos la repsuesta
            return Task.FromResult(new InitializeGetPropertyFromTagsReply()
            {
                Id = id
            });
        }

        /// <summary>
        /// Función para leer las propiedades de los Tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<ReadGetPropertiesFromTagsReply> ReadGetPropertiesFromTags(ReadGetPropertiesFromTagsRequest request, Grpc.Core.ServerCallContext context)
        {
            // Leemos los datos
            var data = ReadGetPropertiesFromTags(request.Id);

            // Retornamos la respuesta
            var reply = data == null ?
                new ReadGetPropertiesFromTagsReply() :
                new ReadGetPropertiesFromTagsReply()
                {
                    FileBytes = ByteString.CopyFrom(data)
                };
            return Task.FromResult(reply);
        }

        /// <summary>
        /// Función para finalizar la lectura de properties de tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<FinalizeGetPropertiesFromTagsReply> FinalizeGetPropertiesFromTags(FinalizeGetPropertiesFromTagsRequest request, Grpc.Core.ServerCallContext context)
        {
            // Leemos los datos
            if (pendingStreams.ContainsKey(request.Id))
            {
                var ms = pendingStreams[request.Id];
                ms.Flush();
                ms.Close();
                ms.Dispose();
                ms = null;
                pendingStreams.Remove(request.Id);
            }

            // Retornamos la respuesta
            return Task.FromResult(new FinalizeGetPropertiesFromTagsReply());
        }

        /// <summary>
        /// Función para obtener los índices de las propiedades de alarma de un tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Task<GetAlarmPropsIndexReply> GetAlarmPropsIndex(GetAlarmPropsIndexRequest request, Grpc.Core.ServerCallContext context)
        {
            // Leemos los datos
            var indexes = TagManager.GetAlarmPropsIndex(request.TagName, request.Prop);
            var reply = new GetAlarmPropsIndexReply()
            {
                Indexes = { indexes }
            };

            // Retornamos la respuesta
            return Task.FromResult(reply);
        }
        
        #region Métodos privados

        /// <summary>
        /// Función para obtener los valores de un conjunto de tags
        /// </summary>
        /// <returns></returns>
        private ChangedItemWithTypeServer[] BuildChangedItems(string[] tags)
        {
            try
            {
                // Creamos el objecto a devolver
                var cach = new Dictionary<string, ITag>();
                ITag tag;
                var tagsValues = new ChangedItemWithTypeServer[tags.Length];

                for (var i = 0; i < tags.Length; i++)
                {
                    // Generamos el nobjeto de datos
                    tagsValues[i] = new ChangedItemWithTypeServer();

                    // Obtenemos el tag
                    string[] values;
                    var index = -1;
                    if (tags[i].Contains(";"))
                    {
                        // Separamos
                        values = tags[i].Split(';');

                        // Obtenemos el tag
                        if (values.Length == 2 && !string.IsNullOrEmpty(values[0]) && byte.TryParse(values[1], out var tempIndex))
                        {
                            tagsValues[i].Key = "";
                            index = tempIndex;
                        }
                        else
                        {
                            tagsValues[i].Key = "";
                            continue;
                        }
                    }
                    else
                    {
                        values = new[] { tags[i], tags[i] };
                    }

                    if (cach.ContainsKey(values[0]))
                        tag = cach[values[0]];
                    else
                    {
                        tag = TagManager.GetRuntimeTagFromTagName(values[0]) as ITag;
                        cach.Add(values[0], tag);
                    }

                    // Si el tag es nulo, se retornará vacío
                    if (tag == null)
                    {
                        tagsValues[i].Key = "";
                        continue;
                    }

                    // Obtenemos el nombre
                    tagsValues[i].Key = values[0].ToUpper();
                    if (TagManager.IsDummyTag(tag))
                    {
                        tagsValues[i].Key = "";
                        continue;
                    }

                    // Obtenemos el valor
                    var prop = tag.GetProperty(index);
                    if (prop == null)
                    {
                        tagsValues[i].Key = "";
                        continue;
                    }
                    tagsValues[i].Value = prop.Value;
                    tagsValues[i].PropertyIndex = prop.Index;
                    tagsValues[i].Type = (int)prop.Type;
                    if (prop.Type == EnumTagType.DATE_TIME)
                    {
                        tagsValues[i].Value = prop.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                    }
                }

                // Vaciamos la caché
                cach.Clear();

                // Generamos la respuesta
                return tagsValues;
            }
            catch
            {
            }

            // Retornamos la respuesta vacia
            return new ChangedItemWithTypeServer[0];
        }

        /// <summary>
        /// Función para obtener las propiedades de un conjunto de tags
        /// </summary>
        /// <param name="tagNames"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        public ChangedItemWithTypeServer[] GetPropertyFromTags(string[] tagNames, byte[] properties)
        {
            // Creamos el objecto a devolver
            var tagsValues = new ChangedItemWithTypeServer[tagNames.Length * properties.Length];

            // Iteramos los tags
            var pos = 0;
            ITag tag = null;
            ITagProperty tagProp = null;
            for (var i = 0; i < tagNames.Length; i++)
            {
                // Obtenemos el tag
                tag = string.IsNullOrEmpty(tagNames[i]) ? null : TagManager.GetRuntimeTagFromTagName(tagNames[i]) as ITag;

                // Si el tag no es válido, se informará en blanco
                if (tag == null || TagManager.IsDummyTag(tag))
                {
                    for (var j = 0; j < properties.Length; j++, pos++)
                    {
                        tagsValues[pos] = new ChangedItemWithTypeServer();
                        tagsValues[pos].Key = "";
                    }

                    continue;
                }

                // Iteramos las las propiedades solicitadas
                for (var j = 0; j < properties.Length; j++, pos++)
                {
                    // Creamos el objeto donde se almacenarán los datos
                    tagsValues[pos] = new ChangedItemWithTypeServer();

                    // Obtenemos la properity
                    tagProp = tag.GetProperty(properties[j]);
                    if (tagProp == null)
                    {
                        tagsValues[pos].Key = "";
                        continue;
                    }

                    // Obtenemos el resto de los datos
                    tagsValues[pos].Key = tagNames[i];
                    tagsValues[pos].PropertyIndex = properties[j];
                    tagsValues[pos].Value = tagProp.Value;
                    tagsValues[pos].Type = (int)tagProp.Type;
                    if (tagProp.Type == EnumTagType.DATE_TIME)
                    {
                        tagsValues[pos].Value = tagProp.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                    }
                }

                tagNames[i] = null; // En lugar de liberarlo la variable se anula
            }

            // Generamos la respuesta
            return tagsValues;
        }

        /// <summary>
        /// Función para leer datos
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public byte[] ReadGetPropertiesFromTags(long id)
        {
            if (!pendingStreams.ContainsKey(id))
                return null;

            // Obtenemos el tamaño a asignar
            MemoryStream ms = pendingStreams[id];
            long size = System.Math.Min(1500000, ms.Length + 4);

            // Inicializamos el proceso de muestreo
            var bytesToSend = new byte[size];

            // Leemos los datos
            var read = ms.Read(bytesToSend, 4, bytesToSend.Length - 4);

            // En caso de no poder leer, se acaba el proceso
            if (read <= 0)
                return null;

            // Indicamos que hemos enviado los datos
            bytesToSend[0] = (byte)((read & 0xFF000000L) >> 32);
            bytesToSend[1] = (byte)((read & 0xFF0000) >> 16);
            bytesToSend[2] = (byte)((read & 0xFF00) >> 8);
            bytesToSend[3] = (byte)(read & 0xFF);

            // Retornamos los datos
            return bytesToSend;
        }

        /// <summary>
        /// Función para generar el identificador de accesibilidad
        /// </summary>
        private long GenerateRequestId() => Interlocked.Increment(ref lastStreamId);

        #endregion
    }
}
