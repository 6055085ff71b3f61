using System;

namespace RemoteTranceObject
{
    /// <summary>
    /// プロセス間通信(IPC)で受け渡すファイル情報
    /// サーバー : UseLib32 (Form32)  クライアント : SecondaryUse (UserControl11)
    /// </summary>
    public class ClassFileInfo : MarshalByRefObject
    {
        /// <summary>
        /// IPC ポート名
        /// </summary>
        public const string ipcPortName = "RemoteTranceObject";
        /// <summary>
        /// IPC URL (サーバーは "message" で公開)
        /// </summary>
        public const string ipcUrlName = "ipc://" + ipcPortName + "/message";

        /// <summary>
        /// 処理区分 (クライアントは 1:開く 3:開く(ツールバー表示) 9:終了 を送る)
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// DataTrance casts the int without a range check, so an unknown number arrives as an
            /// unnamed Mode value.
            /// </summary>
            OPEN = 1,
            CLOSE = 2,
            OPEN_READONLY = 3,
            TERM = 9,
        };

        /// <summary>
        /// 受信したファイル情報
        /// </summary>
        public class ClassFileInfoEventArg
        {
            public Mode Mode;
            public string FileName;

            public ClassFileInfoEventArg(Mode mode, string fileName)
            {
                this.Mode = mode;
                this.FileName = fileName;
            }
        }

        public delegate void CallEventHandler(ClassFileInfoEventArg e);

        /// <summary>
        /// 受信イベント (サーバー側で受ける)
        /// </summary>
        public event CallEventHandler OnTrance;

        /// <summary>
        /// 送信 (クライアントから呼ばれ、サーバー側で OnTrance を起こす)
        /// </summary>
        /// <param name="mode">処理区分</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="reserve">予備</param>
        public void DataTrance(int mode, string fileName, string reserve)
        {
            // Runs on the remoting call thread, so UI handlers must marshal to the UI thread
            // themselves.
            if (OnTrance != null)
            {
                // The reserve argument is not passed on.
                OnTrance(new ClassFileInfoEventArg((Mode)mode, fileName));
            }
        }

        /// <summary>
        /// サーバーが起動している間は公開を続ける (既定のリース 5 分で切断させない)
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // A null lease keeps the object reachable until the channel or process ends.
            return null;
        }
    }
}
