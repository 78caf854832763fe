using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using MongoDB.Bson;

namespace RenmeTo
{
    /// <summary>
    /// Base viewer that splits loading into an initial pass (may run on a pool thread) and a main
    /// pass run now or on wake-up.
    /// </summary>
    public class ComBsonDocuments : ComDisposable, IMView
    {
        private IContainer components = null;
        protected BsonDocument[] _bsonDocs = null;
        protected MTimer _timer1 = null;
        protected MTimer _timer2 = null;
        private bool _initWorkDone = false;

        public ComBsonDocuments()
        {
            InitializeComponent();
            LongRunning = false;
            ActLazy = false;
            WokenUp = false;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ComBsonDocuments
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "ComBsonDocuments";
            Size = new System.Drawing.Size(550, 461);
            ResumeLayout(false);
        }

        #endregion

        #region implement IMShowDocuments

        public BsonDocument[] BsonDocuments
        {
            set
            {
                // Assigning null keeps the old timer and flags, so no load is started.
                _bsonDocs = value;
                if (_bsonDocs != null)
                {
                    _timer1 = new MTimer();
                    _initWorkDone = false;
                    WokenUp = false;
                    // When LongRunning, initial work runs on a pool thread, so overrides of
                    // Work_Initialize must not touch controls directly.
                    if (!LongRunning) DoInitialWork();
                    else new MethodInvoker(DoInitialWork).BeginInvoke(null, null);
                }
            }
            get { return _bsonDocs; }
        }

        #endregion

        #region implement Lazy Loading

        public bool ActLazy { get; set; }
        public bool WokenUp { get; set; }

        /// <summary>
        /// Runs the main pass once per document set; WokenUp is reset whenever new documents are
        /// assigned.
        /// </summary>
        public void WakeUpNow()
        {
            if (!WokenUp)
            {

                // To make sure DocumentViewer does not work while its parent is activated
                // This is to cope with situation where the DocumentView is within a TabControl
                // that could fail to set Visiable to false at the beginning
                Parent.Refresh();

                // Wait until initial work to complete before proceeding on
                while (_bsonDocs != null && !_initWorkDone)
                {
                    // Polls every 50 ms and blocks the calling thread until initial work sets
                    // _initWorkDone; with null documents it proceeds at once.
                    Thread.Sleep(TimeSpan.FromMilliseconds(50));
                }

                // Now do the main work
                DoMainWork();
            }
        }

        #endregion

        #region Work Flow

        
        /// <summary>
        /// Both passes time on _timer1, so LoadTime reports whichever pass ran last.
        /// </summary>
        private void DoInitialWork()
        {
            MTimer timer = _timer1.Start();
            try
            {
                Work_Initialize();
            }
            catch (Exception x)
            {
                // On the pool thread the failure would be lost and WakeUpNow would wait for ever:
                // the wait is ended and the error shown on the UI thread instead.
                if (!LongRunning) throw;
                _initWorkDone = true;
                Invoke(new MethodInvoker(delegate { new WinMessage(x).ShowDialog(this); }));
                return;
            }
            TimeSpan timePassed = _timer1.Stop();
            _initWorkDone = true;

            // The main pass follows at once, on the UI thread through Invoke, unless the view is
            // lazy and not shown (or has no window yet); WakeUpNow runs it later.
            if (!ActLazy || Visible && IsHandleCreated)
            {
                object myObj = Invoke(new MethodInvoker(WakeUpNow));
            }
        }


        public virtual void Work_Initialize()
        {
        }

        
        private void DoMainWork()
        {
            // Guards against running the main pass before Work_Initialize has produced its data.
            if (!_initWorkDone) throw new Exception("Expected Initial Work to be completed." + MUtil.Logging.LogControl (this));

            MTimer timer = _timer1.Start();
            Work_Begin();
            DoWork();
            Work_Finish();
            TimeSpan timePassed = _timer1.Stop();

            WokenUp = true;

            // Notify listening parties that LongRunning task is finish
            if (LongRunning && (LongRunningCompleted != null))
            {
                LongRunningCompleted(this, null);
            }

        }

        public virtual void Work_Begin()
        {
        }

        public virtual void DoWork()
        {
        }

        public virtual void Work_Finish()
        {
        }

        #endregion


        #region IMLongRunning implementation

        public bool LongRunning { get; set; }
        public event EventHandler LongRunningCompleted;

        #endregion

        #region IMShowDocuments implementation

        /// <summary>
        /// Zero until documents have been assigned at least once.
        /// </summary>
        public TimeSpan LoadTime
        {
            get
            {
                if (_timer1 != null) return _timer1.Time;
                return TimeSpan.FromMilliseconds(0);
            }
        }

        #endregion

        #region IMTimed implementation

        public IMView TimerStart() {
            _timer2 = new MTimer().Start();
            return this;
        }

        /// <summary>
        /// TimerStart must be called first or _timer2 is null.
        /// </summary>
        public MTimer TimerDone() {
            TimeSpan timePassed = _timer2.Stop();
            return _timer2;
        }

        #endregion
    }
}
