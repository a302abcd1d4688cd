"""Tests of the setup example and of the site started by run.sh; prints 'N passed, N failed'."""
import os, subprocess, sys, tempfile

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
tests = []


def test(f):
    tests.append(f)
    return f


@test
def setup_writes_shortcuts_and_opens_the_start_page():
    home = tempfile.mkdtemp()
    out = subprocess.run([os.path.join(ROOT, 'run.sh'), 'setup', 'tryGrid'], env=dict(os.environ, HOME=home),
                         capture_output=True, text=True, check=True).stdout
    for shortcut in (home + '/Desktop/SmartGrid Samples.url', '/SmartGrid/SmartGrid Samples.url'):
        assert open(shortcut).read().split() == ['[InternetShortcut]', 'URL=http://localhost/tryGrid/'], shortcut
    assert 'IExplore.exe: http://localhost/tryGrid/index.htm' in out, out


if __name__ == '__main__':
    passed = failed = 0
    for t in tests:
        try:
            t()
            passed += 1
            print('ok', t.__name__)
        except Exception as e:
            failed += 1
            print('FAIL', t.__name__, repr(e))
    print('%d passed, %d failed' % (passed, failed))
    sys.exit(1 if failed else 0)
