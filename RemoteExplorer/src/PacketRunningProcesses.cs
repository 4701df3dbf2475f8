/*
 * Lists the local machine's processes through a WMI query on Win32_process and carries them as a
 * packet payload. MakeResponse fills rprocesses on the answering side. Write then sends a process
 * count followed by one RunningProcess record per process, and Read on the other side rebuilds the
 * array from that same layout. The query direction carries no payload, because Write and Read both
 * do nothing when flquery is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;

using Packets;

namespace RemoteExplorer
{
    class PacketRunningProcesses : Packet
    {
        /// <summary>
        /// Stays null until MakeResponse or Read fills it; Write sends a null array as a count of
        /// 0, which Read turns into an empty array.
        /// </summary>
        public RunningProcess[] rprocesses = null;

        /// <summary>
        /// PacketType.RunningProcesses identifies this packet; both ends must agree on the number.
        /// </summary>
        public override byte GetPacketType() { return (byte)PacketType.RunningProcesses; }
        protected override void MakeResponse()
        {
            List<RunningProcess> lrp = new List<RunningProcess>();
            // Holds each process's user-mode time at the same index as its entry in lrp, because
            // both lists get one item in each loop pass; the cpu loop below relies on that
            // pairing.
            List<ulong> lutime = new List<ulong>();
            ulong ultotalusertime = 0;
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from win32_process");
            ManagementObjectCollection moc = mos.Get();

            foreach(ManagementObject proc in moc)
            {
                RunningProcess rp = new RunningProcess();

                rp.id = (UInt32)proc["ProcessID"];
                rp.name = proc["Caption"].ToString();
                if (proc["CommandLine"] != null)
                    rp.path = proc["CommandLine"].ToString();
                rp.memory = (UInt32)proc["PageFileUsage"];
                ulong ulutime = (UInt64)proc["UserModeTime"];
                lutime.Add(ulutime);
                ultotalusertime = ultotalusertime + ulutime;
                rp.priority = (UInt32)proc["Priority"];
                if (proc["CreationDate"] != null)
                    rp.starttime = ManagementDateTimeConverter.ToDateTime(proc["CreationDate"].ToString());
                // GetOwner is a WMI method call made once per process; its User value can be null,
                // and user then keeps its empty-string default, just as path does when no command
                // line is reported.
                ManagementBaseObject mboOwner = proc.InvokeMethod("GetOwner", null, null);
                if (mboOwner["User"] != null)
                    rp.user = mboOwner["User"].ToString();

                lrp.Add(rp);
            }

            // user mode time in percent
            for (int i = 0; i < lrp.Count; i++)
            {
                // cpu is each process's share of the summed user-mode time accumulated since each
                // process started, not current load: times 100, 300 and 600 give a total of 1000
                // and cpu values 10, 30 and 60. Because each share is rounded, the values need not
                // add up to exactly 100.
                lrp[i].cpu = (byte)Math.Round(100.0 * lutime[i] / ultotalusertime);
            }

            rprocesses = lrp.ToArray();
        }
        protected override void Write(PacketBinaryWriter pbw, bool flquery)
        {
            if(!flquery)
            {
                if(rprocesses == null)
                {
                    pbw.Write(0);
                    return;
                }

                pbw.Write(rprocesses.Length);

                for (int i = 0; i < rprocesses.Length; i++)
                    rprocesses[i].write(pbw);
            }
        }
        protected override void Read(PacketBinaryReader pbr, bool flquery)
        {
            if (!flquery)
            {
                int count = pbr.ReadInt32();
                if (count < 0)
                    throw new InvalidDataException("Invalid process count.");

                // grow with the data actually received instead of the announced count
                List<RunningProcess> lrp = new List<RunningProcess>();
                for (int i = 0; i < count; i++)
                    lrp.Add(new RunningProcess(pbr));

                rprocesses = lrp.ToArray();
            }
        }

        public class RunningProcess
        {
            public uint id;
            public string name = "";
            public string path = "";
            public uint memory;
            public byte cpu;
            public uint priority;
            public DateTime starttime = DateTime.MinValue;
            public string user = "";

            public RunningProcess()
            { }
            public RunningProcess(PacketBinaryReader pbr)
            {
                read(pbr);
            }

            /// <summary>
            /// Field order here must match read exactly, since the stream carries no field names;
            /// adding a field means changing both methods.
            /// </summary>
            public void write(PacketBinaryWriter pbw)
            {
                pbw.Write(id);
                pbw.Write(name);
                pbw.Write(path);
                pbw.Write(memory);
                pbw.Write(cpu);
                pbw.Write(priority);
                pbw.Write(starttime);
                pbw.Write(user);
            }
            public void read(PacketBinaryReader pbr)
            {
                id = pbr.ReadUInt32();
                name = pbr.ReadString();
                path = pbr.ReadString();
                memory = pbr.ReadUInt32();
                cpu = pbr.ReadByte();
                priority = pbr.ReadUInt32();
                starttime = pbr.ReadDateTime();
                user = pbr.ReadString();
            }
        }
    }
}
