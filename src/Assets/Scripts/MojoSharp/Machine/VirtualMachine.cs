using System;
using System.Collections.Generic;
using System.Threading;
using MojoSharp.Compilator;
using UnityEngine;
using Zenject;

namespace MojoSharp.Machine
{
    // Runs the compiled methods of a SmartObject. Every SmartObject has its own machine, so its own stack and variables;
    // the Context (scene objects, objectives, played locutions) and the MainThreadHelper are the scene's MojoManager ones.
    // The byte code runs on a worker thread, so the class methods can wait (Timer.WaitSeconds, Locution.Play with wait)
    // without stopping the frame; what must run on the Unity thread is queued through the MainThreadHelper.
    // Methods fired while another one runs wait their turn (a method already waiting is not queued twice).
    public class VirtualMachine
    {
        // Longest wait for the MainThreadHelper to publish its first frame time before running anyway
        private const int FirstFrameWaitMilliseconds = 5000;
        private const int FirstFrameCheckMilliseconds = 10;

        private Stack stack;
        private VariableSet variables;
        private InstructionSet instructions;

        private DiContainer container;
        private Context.Context context;
        private MainThreadHelper mainThread;

        private readonly Queue<ByteCode> pending = new Queue<ByteCode>();
        private readonly object sync = new object();
        private bool running;
        private volatile bool destroyed;
        private ByteCode current;

        public bool IsRunning
        {
            get
            {
                lock (sync)
                {
                    return running;
                }
            }
        }

        public void Init()
        {
            destroyed = false;

            stack = new Stack();
            stack.Init();

            variables = new VariableSet();
            variables.Init();
        }

        // Keeps the container to resolve the [Inject] members of the instructions and script classes
        public void Inject(DiContainer diContainer)
        {
            container = diContainer;
            instructions?.Inject(container);
        }

        // Queues the method (a copy of the compiled one: the run moves its position) and starts the worker if it is idle.
        // Called from the Unity thread
        public void Run(ByteCode byteCode)
        {
            if (destroyed || byteCode == null || byteCode.Count == 0 || !Link())
            {
                return;
            }

            lock (sync)
            {
                foreach (var waiting in pending)
                {
                    if (waiting.Origin == byteCode.Origin)
                    {
                        return;
                    }
                }

                pending.Enqueue(byteCode);
                if (running)
                {
                    return;
                }

                running = true;
            }

            var worker = new Thread(RunPending) { IsBackground = true, Name = "MojoSharp VM" };
            worker.Start();
        }

        // Moves the running method to another operation (jump instructions)
        public void Jump(int index)
        {
            current?.JumpTo(index);
        }

        public void Log(out List<string> stackLog, out List<string> variableLog, out List<string> instructionLog)
        {
            stackLog = stack != null ? stack.Log() : new List<string>();
            variableLog = variables != null ? variables.Log() : new List<string>();
            instructionLog = instructions != null ? instructions.Log() : new List<string>();
        }

        public void Destroy()
        {
            lock (sync)
            {
                destroyed = true;
                pending.Clear();
                if (running)
                {
                    // The worker releases the components when it stops
                    return;
                }
            }

            DestroyComponents();
        }

        #region Private Methods

        // Binds the machine to the scene's MojoManager the first time it runs (it does not exist yet when the objects are injected)
        private bool Link()
        {
            if (instructions != null)
            {
                return true;
            }

            var manager = UnityEngine.Object.FindObjectOfType<MojoManager>();
            if (manager == null || manager.Context == null)
            {
                Debug.LogError("MojoSharp: there is no MojoManager in the scene to run the scripts");
                return false;
            }

            context = manager.Context;
            mainThread = manager.mainThreadHelper != null ? manager.mainThreadHelper : manager.GetComponent<MainThreadHelper>();

            instructions = new InstructionSet();
            instructions.Init(this, stack, variables, context, mainThread);
            if (container != null)
            {
                instructions.Inject(container);
            }

            return true;
        }

        private void RunPending()
        {
            while (true)
            {
                ByteCode byteCode;
                lock (sync)
                {
                    if (destroyed || pending.Count == 0)
                    {
                        running = false;
                        if (destroyed)
                        {
                            DestroyComponents();
                        }

                        return;
                    }

                    byteCode = pending.Dequeue();
                }

                WaitFirstFrame();
                Execute(byteCode);
            }
        }

        private void Execute(ByteCode byteCode)
        {
            current = byteCode;
            byteCode.Reset();
            stack.Clear();

            while (!destroyed && byteCode.HasNext)
            {
                var operation = byteCode.Next();
                try
                {
                    instructions.Get(operation.Id).Execute(operation.Argument);
                }
                catch (Exception e)
                {
                    if (!destroyed)
                    {
                        Debug.LogError(string.Format("MojoSharp: script stopped at line {0} ({1}): {2}", operation.Line, operation, e.Message));
                    }

                    break;
                }
            }

            current = null;
            if (!destroyed)
            {
                stack.Clear();
            }
        }

        // The class methods read the frame time that the MainThreadHelper publishes on every Update
        private void WaitFirstFrame()
        {
            for (var waited = 0; waited < FirstFrameWaitMilliseconds && !destroyed; waited += FirstFrameCheckMilliseconds)
            {
                try
                {
                    mainThread.GetValue(MainThreadHelper.DeltaTime);
                    return;
                }
                catch (KeyNotFoundException)
                {
                }
                catch (NullReferenceException)
                {
                }

                Thread.Sleep(FirstFrameCheckMilliseconds);
            }
        }

        private void DestroyComponents()
        {
            instructions?.Destroy();
            stack?.Destroy();
            variables?.Destroy();
        }

        #endregion
    }
}
