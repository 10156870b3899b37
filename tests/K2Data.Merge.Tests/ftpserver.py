# FTP server for the K2FTP tests: Debian's python3-pyftpdlib, as `python3 -m pyftpdlib -w -u -P`
# runs it, except that SIZE is answered in ASCII mode too (as Windows FTP servers do): .NET's
# FtpWebRequest sends no TYPE I before SIZE, and K2FTP tells files from folders by SIZE.
# usage: ftpserver.py PORT DIR USER PASSWORD
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class Handler(FTPHandler):
    def ftp_SIZE(self, path):
        mode, self._current_type = self._current_type, 'i'
        try:
            return FTPHandler.ftp_SIZE(self, path)
        finally:
            self._current_type = mode


authorizer = DummyAuthorizer()
authorizer.add_user(sys.argv[3], sys.argv[4], sys.argv[2], perm='elradfmwMT')
Handler.authorizer = authorizer
FTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
