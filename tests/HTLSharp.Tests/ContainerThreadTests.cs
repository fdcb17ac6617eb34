/*
 * Exercises the library's vector, queue and map containers and its mutex and spin lock through
 * xUnit facts. The first fact checks sorting, back access, first-in-first-out order and map find
 * and remove. The second checks that out-of-range, empty or failing calls leave the containers
 * usable. The third checks that unlocking keeps the caller's ID. It then runs the suite's lock
 * test nodes on a pool task in repeated rounds and counts the records each thread left.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using HTLSharp.HtlContainer;
using HTLSharp.HtlGUID;
using HTLSharp.HtlThread;
using HtlTestSuite.HtlTestContainer;
using HtlTestSuite.HtlTestThread;
using Xunit;

namespace HtlSharpTests
{
    public class ContainerThreadTests
    {
        /// <summary>
        /// Builds a vector element carrying the given integer, so order can be checked through
        /// m_intData.
        /// </summary>
        private static TDataVector NewData(int intData)
        {
            TDataVector objData = new TDataVector();
            objData.m_intData = intData;
            return objData;
        }

        [Fact]
        public void ContainersKeepOrderFindAndRemove()
        {
            HtlVector<TDataVector> objVector = new HtlVector<TDataVector>();
            objVector.PushBack(NewData(30));
            objVector.PushBack(NewData(10));
            objVector.PushBack(NewData(20));
            // The comparer turns the pushed 30, 10, 20 into 10, 20, 30; the assert reads every
            // slot through At over indices 0 to Size()-1.
            objVector.Sort(new TDataVectorComparer());
            Assert.Equal(new[] { 10, 20, 30 }, Enumerable.Range(0, objVector.Size()).Select(i => objVector.At(i).m_intData));
            // Dropping the last element, 30, leaves 20 at the back.
            objVector.PopBack();
            Assert.Equal(20, objVector.Back().m_intData);

            HtlQueue<TDataQueue> objQueue = new HtlQueue<TDataQueue>();
            TDataQueue objFirst = new TDataQueue();
            TDataQueue objSecond = new TDataQueue();
            // Assert.Same checks that the very instances come back, in the order they were
            // enqueued.
            objQueue.Enqueue(objFirst);
            objQueue.Enqueue(objSecond);
            Assert.Same(objFirst, objQueue.Dequeue());
            Assert.Same(objSecond, objQueue.Dequeue());

            HtlMap<HtlGUID128, TDataMap> objMap = new HtlMap<HtlGUID128, TDataMap>();
            // The same key object is used for Insert, Find and Remove, so the lookups must match
            // on this key.
            HtlGUID128 objKey = new HtlGUID128();
            TDataMap objValue = new TDataMap();
            TDataMap objFound = null;
            objMap.Insert(objKey, ref objValue);
            // Find reports success and fills objFound through ref; after Remove it must report
            // false.
            Assert.True(objMap.Find(objKey, ref objFound));
            Assert.Same(objValue, objFound);
            Assert.True(objMap.Remove(objKey));
            Assert.False(objMap.Find(objKey, ref objFound));
        }

        [Fact]
        public void ContainerEdgeCases()
        {
            HtlVector<TDataVector> objVector = new HtlVector<TDataVector>();
            objVector.PushBack(NewData(1));
            // On a one-element vector, index 1 and index -1 are both out of range; neither call
            // may throw or remove anything, so the size stays 1.
            objVector.Erase(1);
            objVector.RemoveAt(-1);
            Assert.Equal(1, objVector.Size());

            // A failed call leaves the vector's lock free: the next call does not wait out its
            // one-second timeout.
            HtlVector<TDataVector> objEmpty = new HtlVector<TDataVector>();
            // PopBack on an empty vector must not throw and leaves the size at 0.
            objEmpty.PopBack();
            Assert.Equal(0, objEmpty.Size());
            objEmpty.PushBack(NewData(1));
            objEmpty.PushBack(NewData(2));
            // Sort with no comparer is expected to throw here; the stopwatch then times the next
            // PushBack, and 500 ms sits well under a one-second wait.
            Assert.Throws<InvalidOperationException>(() => objEmpty.Sort());
            Stopwatch objWatch = Stopwatch.StartNew();
            objEmpty.PushBack(NewData(3));
            Assert.True(objWatch.ElapsedMilliseconds < 500, "PushBack waited for a lock left taken");

            HtlQueue<TDataQueue> objQueue = new HtlQueue<TDataQueue>();
            // Dequeue and Peek on an empty queue must return null rather than throw.
            Assert.Null(objQueue.Dequeue());
            Assert.Null(objQueue.Peek());

            HtlMap<HtlGUID128, TDataMap> objMap = new HtlMap<HtlGUID128, TDataMap>();
            HtlGUID128 objKey = new HtlGUID128();
            TDataMap objValue = new TDataMap();
            // The first Insert of a key returns false and the repeat returns true, while Size
            // stays 1, so a duplicate key adds no second entry.
            Assert.False(objMap.Insert(objKey, ref objValue));
            Assert.True(objMap.Insert(objKey, ref objValue));
            Assert.Equal(1, objMap.Size());
        }

        /// <summary>
        /// Runs the suite's lock nodes as PerformTest does, up to PostProcessTest, a few times, each
        /// with a time limit so that a hang fails instead of blocking the run.
        /// </summary>
        [Fact]
        public void LockNodesCollectEveryRecord()
        {
            // Unlocking leaves the caller's ID as it was.
            HtlGUID128 objID = new HtlGUID128();
            string strID = objID.ToString();
            HtlMutex objMutex = new HtlMutex();
            // Lock and Unlock take the ID by ref; comparing its text before and after checks that
            // neither call changed it.
            objMutex.Lock(ref objID);
            objMutex.Unlock(ref objID);
            HtlSpinLock objSpin = new HtlSpinLock();
            objSpin.Lock(ref objID);
            objSpin.Unlock(ref objID);
            Assert.Equal(strID, objID.ToString());

            // Twenty fresh rounds give a race or a deadlock more chances to show.
            for (int intRound = 0; intRound < 20; intRound++)
            {
                HtlTestMutex objMutexNode = new HtlTestMutex();
                HtlTestSpinLock objSpinNode = new HtlTestSpinLock();
                // Both nodes run Setup then Run on a pool task, so a hang times out in Wait
                // instead of blocking the test.
                Task objRun = Task.Run(() =>
                {
                    objMutexNode.SetupTest();
                    objMutexNode.RunTest();
                    objSpinNode.SetupTest();
                    objSpinNode.RunTest();
                });
                Assert.True(objRun.Wait(TimeSpan.FromSeconds(60)), "a lock node did not finish");

                // Grouping by m_intTID and ordering by thread ID must give three threads with
                // exactly 100 records each; a lost or doubled record changes a count.
                Assert.Equal(new[] { 100, 100, 100 }, objMutexNode.m_vectfinal.GroupBy(d => d.m_intTID).OrderBy(g => g.Key).Select(g => g.Count()));
                Assert.Equal(new[] { 100, 100, 100 }, objSpinNode.m_vectfinal.GroupBy(d => d.m_intTID).OrderBy(g => g.Key).Select(g => g.Count()));
            }
        }
    }
}
