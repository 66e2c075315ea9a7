/*
 * Builds requests for the "tml" group. Command 0 fetches a collection of Mail for a user id and a
 * type. Commands 1 and 2 both send a mail id and type through NhanMailRequest: command 2 replies
 * with a message and a Mail, command 1 with an EmptyResponse.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.TML
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Network.TML;

    public class GetMailsApi : CollectionApiBase<TML0_Request, Mail>
    {
        public GetMailsApi() : base("tml", 0)
        {
        }

        /// <summary>
        /// The user id goes through ToString, so any non-null object is accepted. The type is
        /// unboxed and must be a boxed int.
        /// </summary>
        internal override void addParameterForRequest(TML0_Request requestBase, object[] input)
        {
            string userId = input[0].ToString();
            requestBase.userId = userId;
            requestBase.type = (int)input[1];
        }

        internal override void OnDestroy()
        {
        }
    }

    public class NhanMailApi : ApiBaseController<NhanMailRequest, NhanMailResponse>
    {
        public NhanMailApi() : base("tml", 2)
        {
        }

        /// <summary>
        /// These casts demand exact types: a non-string id or a boxed long type throws
        /// InvalidCastException. ReadMailApi, by contrast, parses the type from text.
        /// </summary>
        internal override void addParameterForRequest(NhanMailRequest requestBase, object[] input)
        {
            requestBase.mailId = (string)input[0];
            requestBase.mailType = (int)input[1];
        }

        internal override void OnDestroy()
        {
        }
    }

    public class NhanMailRequest : RequestBase
    {
        public string mailId;
        public int mailType;
    }

    public class NhanMailResponse
    {
        public string message;
        public Mail mail;
    }

    public class ReadMailApi : ApiBaseController<NhanMailRequest, EmptyResponse>
    {
        public ReadMailApi() : base("tml", 1)
        {
        }

        internal override void addParameterForRequest(NhanMailRequest requestBase, object[] input)
        {
            requestBase.mailId = (string)input[0];
            // Parsing from text accepts both 1 and "1" for the type.
            requestBase.mailType = int.Parse(input[1].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }
}
