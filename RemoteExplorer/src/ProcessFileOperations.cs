using System.Collections.Generic;
using System.Text;

using Packets;
using System.Windows.Forms;

namespace RemoteExplorer
{
    class ProcessFileOperations
    {
        public PacketManager pm;
        public List<PacketFileOperations.FileOperation> loperations;
        public object Tag;
        
        public event dCompleted Completed;

        public bool fllocal = true;

        public string rErrors = "";

        public ProcessFileOperations(PacketManager pm, bool fllocal, List<PacketFileOperations.FileOperation> loperations)
        {
            this.pm = pm;
            this.fllocal = fllocal;
            this.loperations = loperations;

        }

        public void Start()
        {
            checkdeletions(pm, loperations);
            if (loperations.Count == 0)
            {
                OnCompleted();
                return;
            }

            PacketFileOperations pfo = new PacketFileOperations();
            pfo.qfileoperations = loperations.ToArray();
            ProcessPacket pp = new ProcessPacket(pm, fllocal, pfo);
            pp.Completed += new ProcessPacket.dCompleted(pp_Completed);
            pp.Start();
        }
        
        void pp_Completed(ProcessPacket pp)
        {
            rErrors = ((PacketFileOperations)pp.p).rErrors;
            OnCompleted();
        }
        
        public delegate void dCompleted(ProcessFileOperations pfo);
        void OnCompleted()
        {
            if (Completed != null)
                Completed(this);
        }
        
        void checkdeletions(PacketManager pm, List<PacketFileOperations.FileOperation> l)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < l.Count; i++)
                if (l[i].type == PacketFileOperations.FileOperationType.Delete)
                    sb.AppendLine(l[i].fpath1);
            
            if (sb.Length > 0)
            {
                if (MessageBox.Show(Common.formmain,"Are you sure you want to delete:\n\n" + sb,"Delete Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    for (int i = 0; i < l.Count; )
                        if (l[i].type == PacketFileOperations.FileOperationType.Delete)
                            l.RemoveAt(i);
                        else                        
                            i++;                    
            }
        }

    }
}
