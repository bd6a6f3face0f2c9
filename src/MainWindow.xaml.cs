/*
 * Computes MD5, SHA-1, SHA-256, SHA-384 and SHA-512 hashes of either typed text or a chosen file
 * and writes the results back into the same text box. Button captions double as mode state:
 * FileOrText_Click sets the caption of CheckHash, and CheckHash_Click reads that caption to choose
 * between GetTextHash and GetFileHash. A file path reaches the static fields through drag-enter or
 * the open dialog, and FileOrText_Click clears it again. HexFormat is shared by both hash methods
 * and is flipped by UpperOrLower_Click.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace HashTools {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window {

        /// <summary>
        /// Format for each hash byte: "X2" gives uppercase two-digit hex, "x2" lowercase, so byte
        /// 10 becomes "0A" or "0a".
        /// </summary>
        public static string HexFormat = "X2";

        /// <summary>
        /// Output being built by CheckHash_Click, one line appended per checked algorithm before it
        /// replaces the text box.
        /// </summary>
        public static string TmpText = null;

        /// <summary>
        /// Path of the selected file; null means no file is selected, which CheckHash_Click checks
        /// before hashing.
        /// </summary>
        public static string FileFullName = null;

        /// <summary>
        /// Date and size are captured when the file is selected and shown as they were then, not
        /// re-read at hashing time.
        /// </summary>
        public static string FileDate = null;

        public static string FileSize = null;

        public MainWindow() {

            InitializeComponent();

        }

        #region 哈希算法

        /// <summary>
        /// 获取文本的哈希
        /// </summary>
        private string GetTextHash(HashAlgorithm ths) {

            // UTF-8 represents every character, so the same text gives the same hash on any machine.
            byte[] bytHandle = Encoding.UTF8.GetBytes(TextInput.Text);

            byte[] bytValue = ths.ComputeHash(bytHandle);

            string HashValue = "";

            // Each byte adds two characters, so MD5's 16 bytes give 32 hex characters and
            // SHA-256's 32 bytes give 64.
            for (int i = 0; i < bytValue.Length; i++) {

                HashValue += bytValue[i].ToString(HexFormat);

            }

            return HashValue;

        }

        /// <summary>
        /// 获取文件的哈希
        /// </summary>
        private string GetFileHash(HashAlgorithm fhs) {

            // Opening the file can throw, for example when it was deleted or locked after being
            // picked. CheckHash_Click catches that and reports it in the box.
            using (FileStream fs = new FileStream(FileFullName, FileMode.Open, FileAccess.Read)) {

                // The file is opened afresh for each algorithm, so with five boxes checked it is
                // read five times.
                byte[] bytValue = fhs.ComputeHash(fs);

                // Starting from null still works because concatenating null with a string treats
                // the null as empty.
                string HashValue = null;

                for (int i = 0; i < bytValue.Length; i++) {

                    HashValue += bytValue[i].ToString(HexFormat);

                }

                return HashValue;

            }

        }

        #endregion

        #region 按键操作

        /// <summary>
        /// 清空输入栏内容
        /// </summary>
        private void CleanInput_Click(object sender, RoutedEventArgs e) {

            TextInput.Text = null;

        }

        /// <summary>
        /// 切换输出格式 X2（大写）x2（小写）
        /// </summary>       
        private void UpperOrLower_Click(object sender, RoutedEventArgs e) {

            // Only hashes computed after this switch use the new case; text already in the box is
            // unchanged.
            if (HexFormat == "X2") {

                HexFormat = "x2";

                UpperOrLower.Content = "小写显示";

            } else {

                HexFormat = "X2";

                UpperOrLower.Content = "大写显示";

            }

        }

        /// <summary>
        /// 切换置顶或者沉降
        /// </summary>
        private void TopOrDown_Click(object sender, RoutedEventArgs e) {

            // The caption is the only record of the current state, so its text must match the
            // literals set in both branches.
            if (TopOrDown.Content.ToString() == "置顶窗口") {
                TopOrDown.Content = "沉降窗口";
                MainApp.Topmost = false;

            } else {
                TopOrDown.Content = "置顶窗口";
                MainApp.Topmost = true;
            }

        }

        /// <summary>
        /// 拖拽文件到输入显示框
        /// </summary>
        private void TextInput_PreviewDragOver(object sender, DragEventArgs e) {

            e.Effects = DragDropEffects.Copy;

            // Marking the event handled keeps the text box's own text drag handling from
            // overriding the Copy effect, so files can be dropped onto it.
            e.Handled = true;

        }

        /// <summary>
        /// 当拖拽松开后，替换输出值
        /// </summary>
        private void TextInput_PreviewDragEnter(object sender, DragEventArgs e) {

            try {

                // The path is taken on drag-enter, not on drop. If the data is not a file list,
                // the cast yields null and indexing throws into the catch. With several files,
                // only the first is kept.
                string[] PathName = e.Data.GetData(DataFormats.FileDrop) as string[];

                FileFullName = PathName[0];

                // A folder path makes the Length read throw, which also ends in the catch message.
                FileInfo FileDetails = new FileInfo(FileFullName);

                FileDate = FileDetails.LastWriteTime.ToString();

                FileSize = FileDetails.Length.ToString();

                TextInput.Text = string.Format("文件名：{0}", FileFullName) + string.Format("\r\n修改日期：{0}", FileDate) + string.Format("\r\n文件大小：{0} 字节", FileSize);

            } catch {

                TextInput.Text = "您拖拽的不是有效文件，请重新拖拽一个正确的文件";

            }

        }

        /// <summary>
        /// 打开文件窗口
        /// </summary>
        private void OpenFile_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog FileDialog = new OpenFileDialog();

            FileDialog.Filter = "所有文件（*.*）|*.*";

            // ShowDialog returns true only when the user confirms. On cancel, any previous
            // selection and its date and size stay in place, and the text box is not updated in
            // either case.
            if (FileDialog.ShowDialog() == true) {

                FileFullName = FileDialog.FileName;

                FileInfo FileDetails = new FileInfo(FileFullName);

                FileDate = FileDetails.LastWriteTime.ToString();

                FileSize = FileDetails.Length.ToString();

            }

        }

        /// <summary>
        /// 切换成文本加密
        /// </summary>
        private void FileOrText_Click(object sender, RoutedEventArgs e) {

            if (FileOrText.Content.ToString() == "文件校验") {

                FileOrText.Content = "文本加密";

                CheckHash.Content = "加密";

                TextInput.Text = "请在此处输入要加密的内容……";

            } else {

                FileOrText.Content = "文件校验";

                CheckHash.Content = "校验";

                TextInput.Text = "请拖拽或浏览一个文件以校验文件哈希值……";

            }

            // Clearing the path means a file picked before switching modes is not hashed
            // afterwards; the user must pick it again.
            FileFullName = null;

        }

        /// <summary>
        /// 生成哈希或计算哈希
        /// </summary>
        private void CheckHash_Click(object sender, RoutedEventArgs e) {

            // Text mode hashes whatever is in the box, including the placeholder prompt if the
            // user typed nothing.
            if (CheckHash.Content.ToString() == "加密") {

                // If no algorithm is checked, the output is only this header with no hash lines.
                TmpText = "原文本：\r\n" + TextInput.Text + "\r\n\r\n加密后：";

                if (GetMD5.IsChecked == true) {

                    var Md5 = MD5.Create();

                    TmpText += string.Format("\r\nMD5：{0}", GetTextHash(Md5));

                }

                if (GetSHA1.IsChecked == true) {

                    var Sha1 = SHA1.Create();

                    TmpText += string.Format("\r\nSHA-1：{0}", GetTextHash(Sha1));

                }

                if (GetSHA256.IsChecked == true) {

                    var Sha256 = SHA256.Create();

                    TmpText += string.Format("\r\nSHA-256：{0}", GetTextHash(Sha256));

                }

                if (GetSHA384.IsChecked == true) {

                    var Sha384 = SHA384.Create();

                    TmpText += string.Format("\r\nSHA-384：{0}", GetTextHash(Sha384));

                }

                if (GetSHA512.IsChecked == true) {

                    var Sha512 = SHA512.Create();

                    TmpText += string.Format("\r\nSHA-512：{0}", GetTextHash(Sha512));

                }

                TextInput.Text = TmpText;

            } else {

                if (FileFullName == null) {

                    TextInput.Text = "您未选择需要检验的文件，请拖拽或选择一个有效文件";

                    return;

                } else {

                    try {

                        // Any exception from opening or reading the file inside this block
                        // replaces all partial output with the error message.
                        TmpText = string.Format("文件名：{0}", FileFullName) + string.Format("\r\n修改日期：{0}", FileDate) + string.Format("\r\n文件大小：{0} 字节", FileSize);

                        if (GetMD5.IsChecked == true) {

                            var Md5 = MD5.Create();

                            TmpText += string.Format("\r\nMD5：{0}", GetFileHash(Md5));

                        }

                        if (GetSHA1.IsChecked == true) {

                            var Sha1 = SHA1.Create();

                            TmpText += string.Format("\r\nSHA-1：{0}", GetFileHash(Sha1));

                        }

                        if (GetSHA256.IsChecked == true) {

                            var Sha256 = SHA256.Create();

                            TmpText += string.Format("\r\nSHA-256：{0}", GetFileHash(Sha256));

                        }

                        if (GetSHA384.IsChecked == true) {

                            var Sha384 = SHA384.Create();

                            TmpText += string.Format("\r\nSHA-384：{0}", GetFileHash(Sha384));

                        }

                        if (GetSHA512.IsChecked == true) {

                            var Sha512 = SHA512.Create();

                            TmpText += string.Format("\r\nSHA-512：{0}", GetFileHash(Sha512));

                        }

                        TextInput.Text = TmpText;

                    } catch {

                        TextInput.Text = "您选择的文件无法读取，请拖拽或选择一个有效文件";

                    }

                }

            }

        }

        #endregion

    }

}
