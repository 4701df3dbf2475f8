using System;

using Packets;

namespace RemoteExplorer
{
    public class PacketRecordings : PacketBaseErrors
    {

        public Operation qoperation = Operation.GetRecordings;
        public string qrecording = "";

        public Recording[] rrecordings = null;


        public override byte GetPacketType()
        {
            return (byte)PacketType.Recordings;
        }

        protected override void MakeResponse()
        {
            try
            {
                switch (qoperation)
                {
                    case Operation.Stop :
                        Common.recordings.stoprecording(qrecording);
                        break;
                    case Operation.Delete:
                        Common.recordings.deleterecording(qrecording);
                        break;
                }
                rrecordings = Common.recordings.getrecordings();
            }
            catch (Exception exc) { AddToErrors(new string[] { exc.Message }); }

        }

        protected override void Write(PacketBinaryWriter pbw, bool flquery)
        {
            base.Write(pbw, flquery);

            if (flquery)
            {
                pbw.Write((int)qoperation);
                pbw.Write(qrecording);                
            }
            else
                if (rrecordings == null)
                    pbw.Write(0);
                else
                {
                    pbw.Write(rrecordings.Length);
                    for (int i = 0; i < rrecordings.Length; i++)
                        rrecordings[i].write(pbw);
                }

        }

        protected override void Read(PacketBinaryReader pbr, bool flquery)
        {
            base.Read(pbr, flquery);

            if (flquery)
            {
                qoperation = (Operation)pbr.ReadInt32();
                qrecording = pbr.ReadString();                
            }
            else
            {
                int n = pbr.ReadInt32();
                rrecordings = new Recording[n];
                for (int i = 0; i < n; i++)
                {
                    rrecordings[i] = new Recording();
                    rrecordings[i].read(pbr);
                }
            }
        }

        public enum Operation
        {
            GetRecordings, Stop, Delete
        }
  
        public class Recording
        {
            public string name = "";
            public string status = "";

            public void write(PacketBinaryWriter pbw)
            {
                pbw.Write(name);
                pbw.Write(status);
            }

            public void read(PacketBinaryReader pbr)
            {
                name = pbr.ReadString();
                status = pbr.ReadString();
            }
        }
    }
}
